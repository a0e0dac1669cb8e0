/*
 * Stores and restores any reference-type object under a text name. Update serializes the object
 * with BinaryFormatter, turns the bytes into Base64, passes that text through Secure.EncryptValue
 * and saves it under the key that Secure.HashKey makes from the name. Load runs the same steps in
 * reverse, and HasInformation checks for the same hashed key.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Information 
{
    public static void Update<T>(string name, T data) where T : class
    {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();

        bf.Serialize(ms, data);

        string serialized = System.Convert.ToBase64String(ms.ToArray());
        string key = Secure.HashKey(name);

        string encryptedVal = Secure.EncryptValue(serialized);

        SaveLoad.Save(key, encryptedVal);
    }

    public static T Load<T>(string name) where T : class
    {
        try
        {
            string storedValue = SaveLoad.Load(Secure.HashKey(name));

            if (storedValue.Equals(string.Empty) || storedValue == null)
                return null;

            string serialized = Secure.DecryptValue(storedValue);

            byte[] data = System.Convert.FromBase64String(serialized);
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
