using System;
using System.Security.Cryptography;
using System.Text;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// Encrypts stored passwords with AES-256-CBC. The key is derived with Rfc2898DeriveBytes
    /// (PBKDF2-SHA1, 10000 rounds) from "user name@machine name" and a fixed salt, so a stored
    /// value can only be read back by the same user on the same machine; it is not hidden from
    /// that user. The result is Base64 of the 16-byte IV followed by the cipher text.
    /// </summary>
    static class AESCryptoUtil
    {
        private static readonly byte[] _salt = Encoding.UTF8.GetBytes("RealPresenceDesktop.AESCryptoUtil");
        private const int _iterations = 10000;
        private static byte[] _userKey;

        private static byte[] UserKey
        {
            get
            {
                if (_userKey == null)
                {
                    using (Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(Environment.UserName + "@" + Environment.MachineName, _salt, _iterations))
                    {
                        _userKey = deriveBytes.GetBytes(32);
                    }
                }
                return _userKey;
            }
        }

        /// <summary>
        /// A null or empty text gives an empty string.
        /// </summary>
        public static string Encrypt(string plainText)
        {
            if (string.IsNullOrEmpty(plainText))
            {
                return string.Empty;
            }

            using (Aes aes = Aes.Create())
            {
                aes.Key = UserKey;
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                    byte[] cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                    byte[] result = new byte[aes.IV.Length + cipherBytes.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipherBytes, 0, result, aes.IV.Length, cipherBytes.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>
        /// A null or empty text gives an empty string, and so does a text that was not made by
        /// Encrypt for this user on this machine (the failure is logged).
        /// </summary>
        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            try
            {
                byte[] data = Convert.FromBase64String(cipherText);
                using (Aes aes = Aes.Create())
                {
                    byte[] iv = new byte[aes.BlockSize / 8];
                    if (data.Length <= iv.Length)
                    {
                        LogManager.Error("AESCryptoUtil.Decrypt: cipher text too short");
                        return string.Empty;
                    }
                    Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                    aes.Key = UserKey;
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        byte[] plainBytes = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                        return Encoding.UTF8.GetString(plainBytes);
                    }
                }
            }
            catch (FormatException ex)
            {
                LogManager.Error("AESCryptoUtil.Decrypt: not a Base64 text: {0}", ex.Message);
            }
            catch (CryptographicException ex)
            {
                LogManager.Error("AESCryptoUtil.Decrypt: can not decrypt: {0}", ex.Message);
            }
            return string.Empty;
        }
    }
}
