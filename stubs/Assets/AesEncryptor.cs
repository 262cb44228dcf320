// Stand-in for the AvoEx AES encryptor asset (AvoEx.AesEncryptor): encrypts text with .NET's AES under the stand-in's own key, as base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AvoEx
{
    public static class AesEncryptor
    {
        static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in save key"));

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] all = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(all, 0);
                data.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }

        public static string DecryptString(string text)
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16)));
            }
        }
    }
}
