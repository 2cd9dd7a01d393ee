/*
 * Reads the key file that Form1.Register_aDesign writes: encrypted "Name = value" fields separated
 * by the character with code 2 (HWKey, SWKey, Serial, User, Unlocked).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SysRegister.Info
{
    public class KeyLoader
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public KeyLoader(string path)
        {
            using (StreamReader reader = new StreamReader(new Encryption.SecStreamCryptor().DecryptStream(path)))
                foreach (string field in reader.ReadToEnd().Split(Convert.ToChar(2)))
                {
                    int eq = field.IndexOf(" = ", StringComparison.Ordinal);
                    if (eq > 0)
                        fields[field.Substring(0, eq)] = field.Substring(eq + 3);
                }
        }

        public string SWKey { get { return Field("SWKey"); } }

        /// <summary>The registered user, written as "User".</summary>
        public string RegisteredName { get { return Field("User"); } }

        /// <summary>The product serial, written as "Serial".</summary>
        public string ProductSerial { get { return Field("Serial"); } }

        private string Field(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : "";
        }
    }
}
