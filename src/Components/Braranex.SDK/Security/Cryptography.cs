/*
 * Computes lowercase hex MD5 digests of UTF-8 strings, byte arrays or binary-serialized objects,
 * and encrypts or decrypts UTF-8 strings with Rijndael, carrying ciphertext as Base64. Both cipher
 * methods turn the passphrase into a key by taking its MD5 hash and use the shared static
 * initialization vector. DecryptString therefore reverses EncryptString only when given the same
 * passphrase. Both return null for an empty source. A static lock serializes BinaryFormatter use
 * for the object hash.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

namespace Braranex.SDK.Security
{
    ///<summary>
    ///ENCRYPT/DECRYPT STRINGS USING RIJNDAEL ENCRYPTION ALGORITHM, MD5 HASH PROVIDER AND BASE64 ENCODING.
    ///</summary>
    public class Cryptography
    {
        /// <summary>
        /// The object must be serializable; a SerializationException is rethrown as a plain
        /// Exception carrying only the original message, while other exceptions pass through
        /// unchanged.
        /// </summary>
        private static byte[] ObjectToByteArray(Object objectToSerialize)
        {
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            try
            {
                lock (locker)
                {
                    bf.Serialize(memoryStream, objectToSerialize);
                }
                return memoryStream.ToArray();
            }
            catch (System.Runtime.Serialization.SerializationException ex)
            {
                throw new Exception("Error occurred during serialization. Message: " + ex.Message);
            }
            finally
            {
                memoryStream.Close();
            }
        }

        /// <exception cref="ArgumentNullException"/>
        public static string GetHashMD5(string input)
        {
            try
            {
                byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(input);
                // Delegates to the byte[] overload; a string argument binds to this overload
                // rather than the generic one, because C# prefers the non-generic match.
                return GetHashMD5(bytes);
            }
            catch
            {
                throw;
            }
        }


        /// <summary>
        /// Hashes the serialized form, so two objects give the same digest only if their serialized
        /// bytes, type information included, are identical.
        /// </summary>
        public static string GetHashMD5<T>(T input) where T : class
        {
            byte[] bytes = ObjectToByteArray(input);
            return GetHashMD5(bytes);
        }


        /// <summary>
        /// Each hash byte becomes two lowercase hex digits, e.g. 0x0A becomes "0a", so a 16-byte
        /// MD5 digest yields 32 characters.
        /// </summary>
        public static string GetHashMD5(byte[] input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hash = md5.ComputeHash(input);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i <= hash.Length - 1; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }


        #region REGION PUBLIC Implementation
        /// <summary>
        /// Shared by every call to ObjectToByteArray.
        /// </summary>
        private static readonly object locker = new object();


        /// <summary>
        /// Both EncryptString and DecryptString read this same array, which keeps the two
        /// directions consistent.
        /// </summary>
        private static readonly byte[] initializationVector = new byte[16]{
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };


        /// <summary>
        /// Encrypt a string.
        /// </summary>
        /// <param name="source">String to be encrypted</param>
        /// <param name="encryptionKey">encryptionKey to be used (passphrase)</param>
        /// <returns>An encrypted string</returns>
        public static string EncryptString(string source, string encryptionKey)
        {

            //Traditional, simple encrypt operation :)
            byte[] IV = initializationVector;
            // A null passphrase or null source throws here, before the try block is entered.
            byte[] key = Encoding.UTF8.GetBytes(encryptionKey.ToCharArray());
            byte[] valueToEncrypt = Encoding.UTF8.GetBytes(source.ToCharArray());

            byte[] encryptedValue = null;
            System.IO.MemoryStream encryptedStream = null;
            RijndaelManaged algorithm = null;
            CryptoStream cryptStream = null;

            try
            {

                MD5 md5 = System.Security.Cryptography.MD5.Create();
                // MD5 always yields 16 bytes, so a passphrase of any length becomes a 128-bit key.
                byte[] keyArray = md5.ComputeHash(key);

                //We only need to encrypt if the value is not empty
                //We return null otherwise
                if (source == string.Empty)
                {
                    return null;
                }

                encryptedStream = new System.IO.MemoryStream();
                algorithm = new RijndaelManaged();
                // RijndaelManaged runs with its defaults: a 128-bit block, CBC mode and PKCS7
                // padding.
                cryptStream = new CryptoStream(encryptedStream, algorithm.CreateEncryptor(keyArray, IV), CryptoStreamMode.Write);

                //Write encrypted data to the MemoryStream
                cryptStream.Write(valueToEncrypt, 0, valueToEncrypt.Length);
                // Writes the padded last block, so output is a multiple of 16 bytes: 5 input bytes
                // become 16 bytes, and 16 input bytes become 32, which Base64 turns into 44
                // characters.
                cryptStream.FlushFinalBlock();

                //Convert value to Base64 string for storage
                encryptedValue = encryptedStream.ToArray();
                encryptedStream.Close();
                cryptStream.Close();

                return Convert.ToBase64String(encryptedValue);
            }
            finally
            {
                if (encryptedStream != null)
                {
                    encryptedStream.Dispose();
                }
                if (cryptStream != null)
                {
                    cryptStream.Dispose();
                }
                algorithm = null;
            }
        }

        //'// Decrypt a string.
        //'// <param name="source"String to be decrypted</param>
        //'// <returns>A decrypted string</returns>
        public static string DecryptString(string source, string decryptionKey)
        {

            byte[] IV = initializationVector;
            byte[] key = Encoding.UTF8.GetBytes(decryptionKey.ToCharArray());
            // Invalid Base64 throws a FormatException here, before any decryption begins.
            byte[] valueToDecrypt = Convert.FromBase64String(source);

            // Sized to the ciphertext length, because the plaintext left after padding is removed
            // is never longer.
            byte[] OriginalValue = new byte[valueToDecrypt.Length];
            int n = 0;


            System.IO.MemoryStream decryptedStream = null;
            RijndaelManaged algorithm = null;
            CryptoStream cryptStream = null;
            try
            {

                MD5 md5 = System.Security.Cryptography.MD5.Create();
                byte[] keyArray = md5.ComputeHash(key);

                //If the value is empty, we return null
                if (source == string.Empty)
                {
                    return null;
                }


                algorithm = new RijndaelManaged();
                decryptedStream = new System.IO.MemoryStream(valueToDecrypt);
                cryptStream = new CryptoStream(decryptedStream, algorithm.CreateDecryptor(keyArray, IV), CryptoStreamMode.Read);

                //Read in the decrypted source
                n = cryptStream.Read(OriginalValue, 0, OriginalValue.Length);


                decryptedStream.Close();
                cryptStream.Close();


                // Only the first n bytes are decoded, so the unused tail of the buffer stays out
                // of the result.
                return Encoding.UTF8.GetString(OriginalValue, 0, n);
            }
            finally
            {
                if (decryptedStream != null)
                {
                    decryptedStream.Dispose();
                }
                if (cryptStream != null)
                {
                    cryptStream.Dispose();
                }
                algorithm = null;
            }

        }
        #endregion REGION PUBLIC Implementation
    }
}
