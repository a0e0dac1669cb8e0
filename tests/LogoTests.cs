/*
 * Follows the Logo scene over time. There is nothing at the start, the mobile logo objects appear
 * after one second, and by four seconds BakedLogo has taken their place while the scene is still
 * Logo.
 */
using UnityEngine;
using Xunit;

public class LogoTests : GameTest
{
    [Fact]
    public void LogoControllerRunsThroughTheLifecycleAndTheMobileLogoHandsOverToTheBakedLogo()
    {
        Player.Start("Logo");
        Assert.False(GameObject.Find("PlayMobileLogo"));

        Run("wait 1");
        Assert.True(GameObject.Find("PlayMobileLogo"));
        Assert.True(GameObject.Find("PellaRa"));
        Assert.False(GameObject.Find("BakedLogo"));

        Run("wait 3");
        Assert.False(GameObject.Find("PlayMobileLogo"));
        Assert.False(GameObject.Find("PellaRa"));
        Assert.True(GameObject.Find("BakedLogo"));
        Assert.Contains("scene: Logo", Run("show"));
    }
}
