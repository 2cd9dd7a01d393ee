/*
 * Static helpers used across the messaging code: checking base64 text, hashing a file to hex MD5,
 * splitting byte arrays on a separator or into fixed-size chunks, formatting bytes as hex, pulling
 * an integer out of mixed text, and converting objects to and from JSON and XML. On the XML path
 * the document can pass through Crypt, which encrypts the root element on write and decrypts it on
 * read with Crypt's RSA key and key container name. The class has no fields, so each method works
 * only on its arguments and on Crypt, and the methods can be called in any order.
 */
using Quavedex.SLIcAPI.Messages;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using System.ServiceModel.Configuration;

namespace Quavedex.SLIcAPI
{
    static class Shared
    {
   
        /// <summary>
        /// Checks if copy base64 is valid
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public static bool IsBase64String(string base64String)
        {
            // Null input throws NullReferenceException here. Surrounding whitespace is ignored, so
            // " abcd " is tested as "abcd", which has length 4 and passes.
            base64String = base64String.Trim();
            // The length must be a multiple of 4, and only letters, digits, '+' and '/' may
            // appear, followed by at most three '=' at the end. The empty string passes both
            // tests.
            return (base64String.Length % 4 == 0) && Regex.IsMatch(base64String, @"^[a-zA-Z0-9\+/]*={0,3}$", RegexOptions.None);
        }

        /// <summary>
        /// Returns the file's MD5 as 32 lowercase hex digits: BitConverter text such as "AB-CD"
        /// loses its hyphens and becomes "abcd". A missing file throws from File.OpenRead.
        /// </summary>
        public static string CreateMd5ForFile(string filename)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            using (var stream = File.OpenRead(filename))
            {
                // Convert the byte array to hexadecimal string
                var sb = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant().ToLower(CultureInfo.InvariantCulture);
                return sb;
            }
        }

        /// <summary>
        /// Splits source at every non-overlapping occurrence of separator and drops the separators.
        /// With separator {0}, the source {1,0,2,0,0,3} gives {1}, {2}, {}, {3}. Adjacent
        /// separators give empty parts, a trailing separator gives an empty last part, and an empty
        /// source gives one empty part.
        /// </summary>
        internal static IEnumerable<byte[]> Separate(byte[] source, byte[] separator)
        {
            var Parts = new List<byte[]>();
            var Index = 0;
            byte[] Part;
            for (var I = 0; I < source.Length; ++I)
            {
                if (Equals(source, separator, I))
                {
                    Part = new byte[I - Index];
                    Array.Copy(source, Index, Part, 0, Part.Length);
                    Parts.Add(Part);
                    Index = I + separator.Length;
                    I += separator.Length - 1;
                }
            }
            // The bytes after the last separator, or the whole source when nothing matched, always
            // form the final part.
            Part = new byte[source.Length - Index];
            Array.Copy(source, Index, Part, 0, Part.Length);
            Parts.Add(Part);
            return Parts.ToArray();
        }

        /// <summary>
        /// Cuts source into consecutive chunks of chunkLength bytes, with a shorter last chunk:
        /// 10000 bytes with the default 4096 give 4096, 4096 and 1808. An empty source gives an
        /// empty list. A chunkLength of zero throws DivideByZeroException while the query runs.
        /// </summary>
        public static List<byte[]> SplitByteArray(this byte[] source, int chunkLength = 4096)
        {
            return source
                .Select((s, i) => new { Value = s, Index = i })
                .GroupBy(x => x.Index / chunkLength)
                .Select(grp => grp.Select(x => x.Value).ToArray())
                .ToArray()
                .ToList();
        }
        
        /// <summary>
        /// Writes each byte as two lowercase hex digits followed by a space, so {0x0A, 0xFF}
        /// becomes "0a ff " with a trailing space. Null and empty input both give "".
        /// </summary>
        internal static string ByteArrayToString(byte[] ba)
        {
            if (ba == null) return "";
            if (ba.Length == 0) return "";

            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2} ", b);
            return hex.ToString();
        }

        /// <summary>
        /// Determines whether the separator matches at the specified position.
        /// </summary>
        /// <param name="source">The source array.</param>
        /// <param name="separator">The separator to find.</param>
        /// <param name="index">The position.</param>
        /// <returns>true if the separator matches at the position, otherwise false.</returns>
        private static bool Equals(byte[] source, byte[] separator, int index)
        {
            // A separator byte that would fall past the end of source counts as a mismatch, so a
            // partial separator at the very end never matches.
            return !separator.Where((t, i) => index + i >= source.Length || (source[index + i] != t)).Any();
        }



        /// <summary>
        /// Joins every run of digits in value and makes the result negative only if the trimmed
        /// text starts with '-'. So "-12a34" gives -1234, "1.5" gives 15, "a-5" gives 5, and null
        /// or digit-free text gives 0. More digits than an int holds make int.Parse throw
        /// OverflowException.
        /// </summary>
        public static int Val(string value)
        {
            string num = string.Empty;
            if (value == null)
            {
                return 0;
            }
            num = Regex.Matches(value, @"\d+").Cast<Match>().Aggregate(num, (current, match) => current + match);
            if (num == "")
            {
                num = "0";
            }
            if (value.Trim().StartsWith("-", StringComparison.Ordinal))
            {
                return -(int.Parse(num));
            }
            return int.Parse(num);
        }

        /// <summary>
        /// Every quoted "$id" in the text becomes "id" before parsing, whether it appears as a
        /// property name or as a string value.
        /// </summary>
        public static T Deserialize<T>(this string toDeserialize)
        {
            return JsonConvert.DeserializeObject<T>(
                toDeserialize.Replace(@"""$id""", @"""id"""));
        }

        public static string Serialize<T>(T toSerialize)
        {
            // Output is indented, and PreserveReferencesHandling.Objects gives each object a "$id"
            // property, which Deserialize renames when reading.
            return JsonConvert.SerializeObject(toSerialize, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings() { PreserveReferencesHandling = PreserveReferencesHandling.Objects });
        }

        public static string XMLSerialize<T>(T value, bool useEncryption = false)
        {
            // Only reference types and nullable values can reach this branch. A null returns an
            // empty string, not an empty document.
            if (value == null)
            {
                return string.Empty;
            }
            try
            {
                var xmlserializer = new XmlSerializer(typeof(T));
                var stringWriter = new StringWriter();
                using (var writer = XmlWriter.Create(stringWriter))
                {
                    xmlserializer.Serialize(writer, value);
                    // With encryption, the serialized text is parsed again and Crypt encrypts its
                    // root element under the id "EncryptedElement1". The resulting XML is returned
                    // instead of the plain text.
                    if (useEncryption)
                    {
                        var xmlDoc = new XmlDocument();
                        xmlDoc.LoadXml(stringWriter.ToString());
                        if (xmlDoc.DocumentElement != null)
                        {
                            var sRootName = xmlDoc.DocumentElement.Name;
                            Crypt.XMLEncrypt(xmlDoc, sRootName, "EncryptedElement1", Crypt.RSA, Crypt.KeyContainerName);
                            // Both return paths also write the returned XML to the console.
                            Console.WriteLine(xmlDoc.InnerXml);
                            return xmlDoc.InnerXml;
                        }
                    }
                    Console.WriteLine(stringWriter.ToString());
                    return stringWriter.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from Crypt, is rethrown as a general Exception whose
                // InnerException holds the cause.
                throw new Exception("An error occurred", ex);
            }
        }

        public static T XMLDeserializeFromString<T>(string objectData)
        {
            return (T)XMLDeserializeFromString(objectData, typeof(T));
        }

        public static object XMLDeserializeFromString(string objectData, Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;
            // DTDs are prohibited and no resolver is set, so input that contains a DOCTYPE throws
            // instead of loading anything external.
            using (TextReader reader = new StringReader(objectData))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                result = serializer.Deserialize(xmlReader);
            }
            return result;
        }

        /// <summary>
        /// Parses the text with no XML resolver, lets Crypt decrypt the encrypted elements in place
        /// with its RSA key and key container name, then writes the resulting XML to the console
        /// and returns it. Failures are wrapped the same way as in XMLSerialize.
        /// </summary>
        public static string XMLDecrypt(this string sEncryptedString)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(sEncryptedString);
                if (xmlDoc.DocumentElement != null)
                {
                    Crypt.XMLDecrypt(xmlDoc, Crypt.RSA, Crypt.KeyContainerName);
                    Console.WriteLine(xmlDoc.InnerXml);
                    return xmlDoc.InnerXml;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An error occurred", ex);
            }
            return "";
        }
    }
}
