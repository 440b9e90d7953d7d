/*
 * Builds QR code payloads for a card. The text `WELTATIX` plus a 14-digit local timestamp
 * (`yyyyMMddHHmmss`) plus the card code is Triple DES encrypted and Base64 encoded, and `Decode`
 * performs the reverse. Both directions use the same static key and IV, with the provider's
 * default cipher mode and padding. Any failure is reported to App Center Crashes with a message
 * property, and an empty string is returned. Example: card code "123" gives 8+14+3 = 25 plaintext
 * bytes, which padding rounds up to 32 cipher bytes, or 44 Base64 characters.
 */
using System;
using Microsoft.AppCenter.Crashes;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace JalsaLio.Common
{
    public static class WeltaTixQrCode
    {
        private static string _key = "PLACEHOLDER_KEY_24_CHARS";
        private static string _iv = "IV_PLCHD";

        public static string GenerateCardQrCode(string cardCode)
        {
            // Uses device local time, so the timestamp in the payload depends on the phone's clock
            // and time zone.
            var DateForTag = DateTime.Now.ToString("yyyyMMddHHmmss");
            return Encode("WELTATIX" + DateForTag + cardCode);
        }

        private static string Decode(string value)
        {
            try
            {
                TripleDESCryptoServiceProvider tdesAlg = new TripleDESCryptoServiceProvider();
                // Triple DES accepts only 16- or 24-byte keys and an 8-byte IV. Other UTF-8
                // lengths make these setters throw, which lands in the catch below.
                tdesAlg.Key = Encoding.UTF8.GetBytes(_key);
                tdesAlg.IV = Encoding.UTF8.GetBytes(_iv);

                ICryptoTransform decryptor = tdesAlg.CreateDecryptor(tdesAlg.Key, tdesAlg.IV);
                byte[] input = Convert.FromBase64String(value);

                MemoryStream msDec = new MemoryStream();
                var csDecrypt = new CryptoStream(msDec, decryptor, CryptoStreamMode.Write);
                csDecrypt.Write(input, 0, input.Length);
                csDecrypt.FlushFinalBlock();
                csDecrypt.Close();
                // Decrypted bytes are read back as UTF-8, matching the encoding used in `Encode`.
                return Encoding.UTF8.GetString(msDec.ToArray());
            }
            catch (Exception e)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "Message", "Cannot decode weltatix card" },
                };
                Crashes.TrackError(e, properties);
            }

            return String.Empty;
        }

        private static string Encode(string value)
        {
            try
            {

                TripleDESCryptoServiceProvider tdesAlg = new TripleDESCryptoServiceProvider();
                tdesAlg.Key = Encoding.UTF8.GetBytes(_key);
                tdesAlg.IV = Encoding.UTF8.GetBytes(_iv);

                ICryptoTransform encryptor = tdesAlg.CreateEncryptor(tdesAlg.Key, tdesAlg.IV);

                byte[] toEncryptedArray = UTF8Encoding.UTF8.GetBytes(value);

                MemoryStream msEncrypt = new MemoryStream();
                var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                csEncrypt.Write(toEncryptedArray, 0, toEncryptedArray.Length);
                csEncrypt.FlushFinalBlock();
                csEncrypt.Close();
                return Convert.ToBase64String(msEncrypt.ToArray());
            }
            catch (Exception e)
            {
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "Message", "Cannot encode weltatix card" },
                };
                Crashes.TrackError(e, properties);
            }

            return String.Empty;
        }
    }
}
