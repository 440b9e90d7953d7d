/*
 * Encrypts strings with AES using a key derived from a shared secret and a fixed salt, and
 * decrypts them again. The encrypted form is Base64 of a 4-byte IV length, the IV, then the
 * ciphertext. DecryptStringAes reads that layout back through ReadByteArray, so the two methods
 * must keep it in step. Any failure inside either method surfaces as a SystemException whose
 * message starts with "Wrong key: ".
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JalsaLio.Helpers
{
    class Crypt
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

        public static string EncryptStringAes(string plainText, string sharedSecret)
        {
            // Empty input is rejected the same way as null, with ArgumentNullException.
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException("plainText");
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException("sharedSecret");

            String encryptedData = null;
            RijndaelManaged aesAlg = null;

            try
            {
                // Rfc2898DeriveBytes (PBKDF2) with the fixed salt yields the same key for the same
                // secret in both methods.
                var key = new Rfc2898DeriveBytes(sharedSecret, Salt);
                aesAlg = new RijndaelManaged();

                // RijndaelManaged defaults to a 256-bit key, so this takes 32 derived bytes; a new
                // IV is generated for each instance.
                aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);
                using (var msEncrypt = new MemoryStream())
                {
                    // BitConverter writes the length in the machine's byte order; with the default
                    // 128-bit block the header is the value 16 followed by 16 IV bytes.
                    msEncrypt.Write(BitConverter.GetBytes(aesAlg.IV.Length), 0, 4);
                    msEncrypt.Write(aesAlg.IV, 0, aesAlg.IV.Length);

                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                    }
                    // Read only after the CryptoStream is disposed, because disposing it writes
                    // the final padded block.
                    encryptedData = Convert.ToBase64String(msEncrypt.ToArray());
                }
            }
            catch (Exception e)
            {
                throw new SystemException("Wrong key: " + e.Message);
            }
            finally
            {
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            return encryptedData;
        }

        public static string DecryptStringAes(string cipherText, string sharedSecret)
        {
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentNullException("cipherText");
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException("sharedSecret");

            string plaintext = null;
            RijndaelManaged aesAlg = null;

            try
            {
                var key = new Rfc2898DeriveBytes(sharedSecret, Salt);

                using (var msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    aesAlg = new RijndaelManaged();
                    aesAlg.Key = key.GetBytes(aesAlg.KeySize / 8);
                    // Consumes the length prefix and IV, leaving the stream at the start of the
                    // ciphertext for the CryptoStream.
                    aesAlg.IV = ReadByteArray(msDecrypt);

                    var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new StreamReader(csDecrypt))

                            plaintext = srDecrypt.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                throw new SystemException("Wrong key: " + e.Message);
            }
            finally
            {
                if (aesAlg != null)
                    aesAlg.Clear();
            }

            return plaintext;
        }

        private static byte[] ReadByteArray(Stream s)
        {
            byte[] rawLength = new byte[sizeof(int)];
            // A short read here means the input is shorter than the 4-byte header.
            if (s.Read(rawLength, 0, rawLength.Length) != rawLength.Length)
            {
                throw new SystemException("Stream did not contain properly formatted byte array");
            }

            // The length comes straight from the header, and the next read must fill it exactly or
            // the data is rejected.
            byte[] buffer = new byte[BitConverter.ToInt32(rawLength, 0)];
            if (s.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                throw new SystemException("Did not read byte array properly");
            }

            return buffer;
        }
    }
}
