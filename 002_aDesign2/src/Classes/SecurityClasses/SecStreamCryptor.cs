/*
 * Encrypts and decrypts the program's protected files (label documents, key files) as streams.
 * The original algorithm is not in the code: AES (CBC, PKCS7 padding) with the key that the code
 * itself holds for these files (ENCRYPT_KEY in 016_SysRegister's Form1); each file starts with its
 * random 16-byte IV. Files written by the original program can't be read with it.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace aDesign2.Classes.SecurityClasses
{
    public class SecStreamCryptor
    {
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNTS");

        /// <summary>
        /// Opens the file for reading its plain content; null when the file can't be opened. A wrong
        /// key or a file that isn't encrypted shows as a CryptographicException while reading.
        /// </summary>
        public Stream DecryptStream(string path)
        {
            FileStream file = null;
            try
            {
                file = File.OpenRead(path);
                byte[] iv = new byte[16];
                if (file.Read(iv, 0, iv.Length) != iv.Length)
                {
                    file.Close();
                    return null;
                }
                using (Aes aes = Aes.Create())
                    return new CryptoStream(file, aes.CreateDecryptor(Key, iv), CryptoStreamMode.Read);
            }
            catch (Exception)
            {
                file?.Close();
                return null;
            }
        }

        /// <summary>
        /// Creates (or replaces) the file and returns the stream that encrypts what is written into it;
        /// Close writes the last block and closes the file.
        /// </summary>
        public Stream EncryptStream(string path)
        {
            FileStream file = File.Create(path);
            using (Aes aes = Aes.Create())
            {
                aes.GenerateIV();
                file.Write(aes.IV, 0, aes.IV.Length);
                return new CryptoStream(file, aes.CreateEncryptor(Key, aes.IV), CryptoStreamMode.Write);
            }
        }
    }
}
