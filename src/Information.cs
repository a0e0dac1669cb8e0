using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Information 
{
    public static void Update<T>(string name, T data) where T : class
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();

        bf.Serialize(ms, data);

        string encrypted = System.Convert.ToBase64String(ms.ToArray());
        string key = Secure.HashKey(name);

        string encryptedVal = Secure.EncryptValue(encrypted);

        SaveLoad.Save(key, encryptedVal);
    }

    public static T Load<T>(string name) where T : class
    {
        try
        {
            string decryptedData = SaveLoad.Load(Secure.HashKey(name));

            if (decryptedData.Equals(string.Empty) || decryptedData == null)
                return null;

            string decryptKey = Secure.DecryptValue(decryptedData);

            byte[] data = System.Convert.FromBase64String(decryptKey);
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream(data);

            return bf.Deserialize(ms) as T;
        }
        catch (System.Exception error)
        {
            UnityEngine.Debug.Log(error.Message);
        }

        return null;
    }

    public static bool HasInformation(string name)
    {
        return SaveLoad.HasKey(Secure.HashKey(name));
    }
}
