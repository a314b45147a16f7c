// Stand-in for the video management server client library's VideoOS.SDK.Crypto: encrypts with the
// framework's own AES, the key derived from the given key text, a new random IV for each call.
using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.SDK
{
    public class Crypto
    {
        /// <summary>
        /// Encrypts the text with the key and returns the IV followed by the cipher text, as Base64.
        /// </summary>
        public string Encrypt(string text, string key)
        {
            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    byte[] result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }
    }
}
