/*
 * On Start, decrypts the save record stored in PlayerPrefs and writes it to UserRecord.lordetra in
 * the process's working directory, replacing any existing file.
 */
using System.IO;
using UnityEngine;

public class EncryptRelease : MonoBehaviour
{
    void Start()
    {
        var path = Path.Combine(Directory.GetCurrentDirectory(), "UserRecord.lordetra");

        Debug.Log(path);
        using (StreamWriter sw = new StreamWriter(path, false))
        {
            var json = PlayerPrefs.GetString(Paths.KEY_SAVE_RECORD);
            json = CryptManager.Decrypt(json);

            sw.Write(json);
        }
    }
}
