/*
 * Encrypts save text with AES in CBC mode under a key hashed with SHA-256 from a fixed string.
 * EnCrypt puts the random IV made by Aes.Create in front of the ciphertext and Base64-encodes
 * both. Decrypt takes the first 16 bytes back as the IV, so data shorter than 16 bytes throws.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// セーブデータの暗号化
/// AESで暗号化し、IVを先頭に付けてBase64の文字列にする
/// </summary>
public class Crypt
{
    /// <summary>
    /// 暗号キー
    /// </summary>
    static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("SaveData.Crypt"));

    /// <summary>
    /// 暗号化
    /// </summary>
    /// <param name="text">平文</param>
    /// <returns>暗号文</returns>
    public string EnCrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(body).ToArray());
        }
    }

    /// <summary>
    /// 複号
    /// </summary>
    /// <param name="text">暗号文</param>
    /// <returns>平文</returns>
    public string Decrypt(string text)
    {
        byte[] data = Convert.FromBase64String(text);
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
        }
    }
}
