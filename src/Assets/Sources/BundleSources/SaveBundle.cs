/*
 * Owns one saved value of T, whose own Save and Load calls come back here through the registered
 * callbacks.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// PlayerPrefs에 암호화해서 저장되는 데이터 (없으면 이전 세이브 파일, 그것도 없으면 새로 만듭니다)
/// </summary>
public class SaveBundle<T> : ScriptableObject where T : class, IBundle, new()
{
    public T value;
    private string key;
    private string beforeFile;

    /// <summary>
    /// A fresh T supplies defaults, Load overwrites them, and only then are the callbacks handed to
    /// the value.
    /// </summary>
    public virtual void Init(string key, string beforeFile)
    {
        this.key = key;
        this.beforeFile = beforeFile;
        value = new T();
        Load();
        value.RegestedEvent(Save, Load);
    }

    public void Load()
    {
        string json = null;
        // A PlayerPrefs entry wins over the file; FromJsonOverwrite keeps defaults for fields the
        // JSON lacks.
        if (PlayerPrefs.HasKey(key))
            json = CryptManager.Decrypt(PlayerPrefs.GetString(key));
        else if (File.Exists(beforeFile))
            json = CryptManager.DecryptIfNeeded(File.ReadAllText(beforeFile));

        if (json != null)
            JsonUtility.FromJsonOverwrite(json, value);
    }

    public void Save()
    {
        // Writes only to PlayerPrefs, so after the first save the older file is no longer read.
        PlayerPrefs.SetString(key, CryptManager.Encrypt(JsonUtility.ToJson(value)));
        PlayerPrefs.Save();
    }
}
