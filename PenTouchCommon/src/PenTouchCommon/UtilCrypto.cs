/*
 * Both directions get their two keys from DeriveKeys with the same fixed salt and iteration count,
 * so one secret always yields the same key pair. Decryption checks the HMAC tag before it touches
 * the cipher text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PenTouchCommon
{
    /// <summary>
    /// AES encryption of short texts (the saved mail, FTP and login passwords) under a shared
    /// secret. The result is Base64 of IV, cipher text and an HMAC over both, so a wrong secret
    /// or a damaged text is detected and decrypts to "".
    /// </summary>
    public static class UtilCrypto
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("PenTouchCommon.UtilCrypto");
        private const int Iterations = 1000;
        private const int MacSize = 32;

        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            byte[] encKey, macKey;
            // Two 32-byte keys come from one secret: the first is the AES-256 key and the second
            // is the HMAC key.
            DeriveKeys(sharedSecret, out encKey, out macKey);
            using (Aes aes = Aes.Create())
            {
                aes.Key = encKey;
                // A fresh random IV is made on each call, so the same text encrypts differently
                // every time. The IV travels in front of the cipher text.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher;
                using (ICryptoTransform enc = aes.CreateEncryptor())
                {
                    cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] body = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, body, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, body, aes.IV.Length, cipher.Length);
                byte[] mac;
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    mac = hmac.ComputeHash(body);
                }
                // The layout is IV (16 bytes), then cipher text, then a 32-byte MAC. For example,
                // a 5-byte text pads to one 16-byte block, giving 16 + 16 + 32 = 64 bytes, which
                // is 88 Base64 characters.
                byte[] all = new byte[body.Length + MacSize];
                Buffer.BlockCopy(body, 0, all, 0, body.Length);
                Buffer.BlockCopy(mac, 0, all, body.Length, MacSize);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>
        /// Returns "" when the text is not one EncryptStringAES made with this secret.
        /// </summary>
        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            try
            {
                byte[] all = Convert.FromBase64String(cipherText);
                const int ivSize = 16;
                // A buffer shorter than the IV plus the MAC cannot have come from
                // EncryptStringAES.
                if (all.Length < ivSize + MacSize)
                    return "";
                byte[] encKey, macKey;
                DeriveKeys(sharedSecret, out encKey, out macKey);
                int bodyLength = all.Length - MacSize;
                byte[] mac;
                using (HMACSHA256 hmac = new HMACSHA256(macKey))
                {
                    mac = hmac.ComputeHash(all, 0, bodyLength);
                }
                // All 32 bytes are compared, with each difference ORed in, instead of stopping at
                // the first mismatch.
                int diff = 0;
                for (int i = 0; i < MacSize; i++)
                    diff |= mac[i] ^ all[bodyLength + i];
                if (diff != 0)
                    return "";
                using (Aes aes = Aes.Create())
                {
                    byte[] iv = new byte[ivSize];
                    Buffer.BlockCopy(all, 0, iv, 0, ivSize);
                    aes.Key = encKey;
                    aes.IV = iv;
                    using (ICryptoTransform dec = aes.CreateDecryptor())
                    {
                        // The cipher text lies between the IV and the MAC: it starts at offset 16
                        // and is bodyLength - 16 bytes long.
                        byte[] plain = dec.TransformFinalBlock(all, ivSize, bodyLength - ivSize);
                        return Encoding.UTF8.GetString(plain);
                    }
                }
            }
            catch (Exception)
            {
                // Bad Base64 and decryption failures give the same "" as a MAC mismatch.
                return "";
            }
        }

        private static void DeriveKeys(string sharedSecret, out byte[] encKey, out byte[] macKey)
        {
            // The two GetBytes calls read consecutive output. Swapping them would swap the keys,
            // so EncryptStringAES and DecryptStringAES depend on this order.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(sharedSecret, Salt, Iterations))
            {
                encKey = kdf.GetBytes(32);
                macKey = kdf.GetBytes(32);
            }
        }
    }
}
