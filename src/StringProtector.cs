using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts texts with AES. The key is derived from the given key; each text gets a random IV,
/// stored before the cipher text, and the whole is Base64.
/// </summary>
internal static class StringProtector
{
    private static readonly byte[] Salt = Encoding.ASCII.GetBytes("StringProtector");

    public static string Encrypt(string text, string key)
    {
        using (Aes aes = CreateAes(key))
        {
            aes.GenerateIV();
            using (var stream = new MemoryStream())
            {
                stream.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    crypto.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }

    /// <summary>
    /// Throws CryptographicException when the text was not encrypted with this key (unless the
    /// wrong key happens to give valid padding, when the result is garbage).
    /// </summary>
    public static string Decrypt(string text, string key)
    {
        byte[] data = Convert.FromBase64String(text);
        using (Aes aes = CreateAes(key))
        {
            byte[] iv = new byte[aes.BlockSize / 8];
            Array.Copy(data, iv, iv.Length);
            aes.IV = iv;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    private static Aes CreateAes(string key)
    {
        Aes aes = Aes.Create();
        using (var derive = new Rfc2898DeriveBytes(key, Salt, 10000))
        {
            aes.Key = derive.GetBytes(32);
        }
        return aes;
    }
}
