/*
 * Encrypts and decrypts strings with AES under a caller-given key and IV, and converts between
 * byte arrays and lowercase hex text. GeneratePassword encrypts the current UTC time, formatted
 * for en-US, with the class's fixed key and IV and returns the result as hex. ExtractDateTime
 * reverses those steps and parses the decrypted text back into a DateTime with the same culture.
 * Both directions must use the same key, IV and culture, or the time will not round-trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;

namespace ObveVan.DALROTO.Objects
{
    public class CryptographyManager
    {
        private static string _TheKey = "<AES_KEY_HEX_PLACEHOLDER>";
        private static string _TheIV = "<AES_IV_HEX_PLACEHOLDER>";  

        /// <summary>
        /// Parses the hex text on every read, so each call returns a new array.
        /// </summary>
        public static byte[] TheKey { get { return TextToBytes(_TheKey); } }
        public static byte[] TheIV { get { return TextToBytes(_TheIV); } }
        
        public static byte[] Encrypt(string _plain_text, byte[] _key, byte[] _iv)
        {
            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = _key;
                aesAlg.IV = _iv;

                // Create an encryptor to perform the stream transform.
                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (var msEncrypt = new MemoryStream())
                {
                    // The writer and crypto stream are disposed before ToArray, so the final
                    // padded block is flushed into the memory stream.
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    using (var swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(_plain_text);
                    }

                    return msEncrypt.ToArray();
                }
            }
        }

        public static string Decrypt(byte[] _encrypted, byte[] _key, byte[] _iv)
        {
            string plaintext = null;

            using (var aesAlg = Aes.Create())
            {
                aesAlg.Key = _key;
                aesAlg.IV = _iv;

                // Create a decryptor to perform the stream transform.
                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (var msDecrypt = new MemoryStream(_encrypted))
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                using (var srDecrypt = new StreamReader(csDecrypt))
                {
                    plaintext = srDecrypt.ReadToEnd();
                }
            }

            return plaintext;
        }
        
        public static string BytesToText(byte[] _bytes)
        {
            string text = "";
            // Each byte becomes two lowercase hex digits, e.g. {10, 255} gives "0aff".
            foreach (byte b in _bytes)
                text += b.ToString("x2");

            return text;
        }
        
        public static byte[] TextToBytes(string _text)
        {
            List<byte> bytes = new List<byte>();
            try
            {
                // Reads two characters per byte. An odd length or a non-hex pair throws inside the
                // loop, and the catch returns the bytes parsed before it, e.g. "0a1" gives {10}.
                for (int i = 0; i < _text.Length; i += 2)
                    bytes.Add(Convert.ToByte(_text.Substring(i, 2), 16));
            }
            catch (Exception) { }

            return bytes.ToArray();
        }
        
        public static string GeneratePassword()
        {
            var culture = new CultureInfo("en-US");
            var utcNow = DateTime.UtcNow;

            return BytesToText(Encrypt(

                _plain_text: utcNow.ToString(culture),

                _key: TheKey,
                _iv: TheIV

            ));
        }
        
        public static DateTime ExtractDateTime(string _password)
        {
            return Convert.ToDateTime(Decrypt(TextToBytes(_password), TheKey, TheIV), new CultureInfo("en-US"));
        }
    }
}
