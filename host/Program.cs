// The start: does the part of Unity's player. Builds the first scene, Logo, then reads typed
// commands from standard input, one a line, until quit or the end of input.
using System;

public static class Program
{
    public static void Main()
    {
        Player.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Player.Execute(line, Console.Out)) return;
        }
        Player.Quit();
    }
}
