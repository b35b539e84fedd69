using System;
using System.Security.Cryptography;
using System.Text;

namespace LuaFramework {
    /// <summary>
    /// The messages the game exchanges with its server: AES-CBC bodies with PKCS7 padding, keys
    /// and IVs as UTF-8 text, and the key sent under the server's RSA public key.
    /// </summary>
    public class Encryption {
        public static string PublicKey;     // .NET's <RSAKeyValue> XML
        public static string AES_IV;        // 16 characters

        public static string AESEncrypt(string text, string key, string iv) {
            using (Aes aes = Aes.Create()) {
                byte[] data = Encoding.UTF8.GetBytes(text);
                byte[] cipher = aes.CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)).TransformFinalBlock(data, 0, data.Length);
                return Convert.ToBase64String(cipher);
            }
        }

        public static string AESDecrypt(byte[] data, byte[] key, byte[] iv) {
            using (Aes aes = Aes.Create()) {
                byte[] plain = aes.CreateDecryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        public static string RSAEncrypt(string text, string publicKey) {
            using (RSA rsa = RSA.Create()) {
                rsa.FromXmlString(publicKey);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1));
            }
        }
    }
}
