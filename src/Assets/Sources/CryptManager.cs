using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 악보, 곡 정보, 세이브 파일의 암호화 (AES, 고정 키, Base64)
/// </summary>
public static class CryptManager
{
    private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("Lordetra.WJMAX"));
    private static readonly byte[] iv = MD5.HashData(Encoding.UTF8.GetBytes("Lordetra.WJMAX"));

    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
        }
    }

    public static string Decrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
        }
    }

    /// <summary>
    /// 평문 JSON은 그대로, 암호화된 파일은 복호화해서 돌려줍니다.
    /// </summary>
    public static string DecryptIfNeeded(string text)
    {
        text = text.Trim();
        return text.StartsWith("{") ? text : Decrypt(text);
    }
}
