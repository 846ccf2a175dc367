using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public static class CipherUtil
{
    public static Dictionary<string, string> Diagnostics = new Dictionary<string, string>();

    /// <summary>
    /// Upper-case hex SHA-256 of the UTF-8 text, always 64 characters.
    /// </summary>
    public static string ComputeHash(string text)
    {
        using (var sha = SHA256.Create())
        {
            var builder = new StringBuilder();
            foreach (var b in sha.ComputeHash(Encoding.UTF8.GetBytes(text)))
            {
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }

    public static byte[] Encrypt(byte[] data, string key)
    {
        using (var aes = CreateAes(key))
        using (var encryptor = aes.CreateEncryptor())
        {
            return encryptor.TransformFinalBlock(data, 0, data.Length);
        }
    }

    public static byte[] Decrypt(byte[] data, string key)
    {
        using (var aes = CreateAes(key))
        using (var decryptor = aes.CreateDecryptor())
        {
            return decryptor.TransformFinalBlock(data, 0, data.Length);
        }
    }

    /// <summary>
    /// AES in CBC mode with PKCS7 padding; the key is the UTF-8 bytes of the 32-character key and
    /// the IV its first 16 bytes.
    /// </summary>
    private static Aes CreateAes(string key)
    {
        var aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = Encoding.UTF8.GetBytes(key);
        aes.IV = aes.Key.Take(16).ToArray();
        return aes;
    }
}
