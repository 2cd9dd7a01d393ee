/*
 * The library's encryption, written from its callers. Passphrase keys the Rijndael encryption of a
 * RAW packet's payload when flag bit 0x80 is set (Packet.GetBytes, SLIcAPI.Parse_Raw); RSA and
 * KeyContainerName encrypt and decrypt the root element of an XML message for the XMLRSA framing
 * (Shared.XMLSerialize, Shared.XMLDecrypt) in the standard XML encryption form. The keys are not in
 * the code: without a passphrase, or without an imported RSA key pair, Crypt refuses to work.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Quavedex.SLIcAPI
{
    class Crypt
    {
        public static readonly Crypt DefInstance = new Crypt();

        static Crypt()
        {
            // Mono's CryptoConfig lacks the XML encryption name that EncryptedXml.DecryptDocument looks up.
            CryptoConfig.AddAlgorithm(typeof(RijndaelManaged), EncryptedXml.XmlEncAES256Url);
        }

        /// <summary>
        /// Key text of the payload encryption; SLIcAPI sets it from Resources.EncryptionKey.
        /// </summary>
        public static string Passphrase { get; set; }

        /// <summary>
        /// RSA key pair of the XMLRSA framing, set by ImportRSAKeyPair.
        /// </summary>
        public static RSA RSA { get; set; }

        /// <summary>
        /// Key name under which the session key of an encrypted element travels.
        /// </summary>
        public static string KeyContainerName { get; set; } = "SLIcAPI";

        /// <summary>
        /// Reads a key pair in the XML form of RSA.ToXmlString(true); false when there is no such file.
        /// </summary>
        public static bool ImportRSAKeyPair(string publicPrivateKeyXMLFile)
        {
            if (string.IsNullOrEmpty(publicPrivateKeyXMLFile) || !File.Exists(publicPrivateKeyXMLFile))
                return false;
            var rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(File.ReadAllText(publicPrivateKeyXMLFile));
            RSA = rsa;
            return true;
        }

        /// <summary>
        /// Returns the 16-byte IV followed by the ciphertext.
        /// </summary>
        public byte[] Encrypt(byte[] data)
        {
            using (var rijndael = CreateRijndael())
            {
                rijndael.GenerateIV();
                using (var encryptor = rijndael.CreateEncryptor())
                {
                    var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    var result = new byte[rijndael.IV.Length + cipher.Length];
                    rijndael.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, rijndael.IV.Length);
                    return result;
                }
            }
        }

        public byte[] Decrypt(byte[] data)
        {
            using (var rijndael = CreateRijndael())
            {
                var iv = new byte[rijndael.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                rijndael.IV = iv;
                using (var decryptor = rijndael.CreateDecryptor())
                {
                    return decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                }
            }
        }

        /// <summary>
        /// Rijndael with 128-bit blocks, CBC and PKCS7; the key is the SHA-256 of the passphrase.
        /// </summary>
        private static RijndaelManaged CreateRijndael()
        {
            if (string.IsNullOrEmpty(Passphrase))
                throw new SLIcException("No encryption key set");
            using (var sha = SHA256.Create())
            {
                return new RijndaelManaged { Key = sha.ComputeHash(Encoding.UTF8.GetBytes(Passphrase)), Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
            }
        }

        /// <summary>
        /// Replaces the first element named elementName by an EncryptedData element with the given id,
        /// its content encrypted with a new AES-256 session key that is itself encrypted with alg
        /// (RSA-OAEP) under keyName.
        /// </summary>
        public static void XMLEncrypt(XmlDocument doc, string elementName, string encryptionElementID, RSA alg, string keyName)
        {
            if (alg == null)
                throw new SLIcException("No RSA key pair imported");
            var elementToEncrypt = doc.GetElementsByTagName(elementName)[0] as XmlElement;
            if (elementToEncrypt == null)
                throw new XmlException("Element " + elementName + " not found");

            using (var sessionKey = new RijndaelManaged { KeySize = 256 })
            {
                var encryptedKey = new EncryptedKey
                {
                    CipherData = new CipherData(EncryptedXml.EncryptKey(sessionKey.Key, alg, true)),
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl),
                    KeyInfo = new KeyInfo()
                };
                encryptedKey.AddReference(new DataReference("#" + encryptionElementID));
                encryptedKey.KeyInfo.AddClause(new KeyInfoName(keyName));

                var encryptedData = new EncryptedData
                {
                    Type = EncryptedXml.XmlEncElementUrl,
                    Id = encryptionElementID,
                    EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url),
                    KeyInfo = new KeyInfo()
                };
                encryptedData.KeyInfo.AddClause(new KeyInfoEncryptedKey(encryptedKey));
                encryptedData.CipherData.CipherValue = new EncryptedXml().EncryptData(elementToEncrypt, sessionKey, false);
                EncryptedXml.ReplaceElement(elementToEncrypt, encryptedData, false);
            }
        }

        /// <summary>
        /// Decrypts every EncryptedData element of the document in place with alg under keyName.
        /// </summary>
        public static void XMLDecrypt(XmlDocument doc, RSA alg, string keyName)
        {
            if (alg == null)
                throw new SLIcException("No RSA key pair imported");
            var encryptedXml = new EncryptedXml(doc);
            encryptedXml.AddKeyNameMapping(keyName, alg);
            encryptedXml.DecryptDocument();
        }
    }
}
