using System;
using System.Collections;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Runtime.CompilerServices;
using log4net;

[assembly: InternalsVisibleTo("SysRegister")]

namespace Tortalin.Common.Logging
{
    /// <summary>
    /// The one logger. PrinterDriverDLL.Logger (below) is the same class under its second name.
    /// </summary>
    public class Logger
    {
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType); // provide access to the logger

        private static readonly Hashtable htError = new Hashtable();

        public static void LogInfo(string info, object o)
        {
            try
            {
                string str = o.GetType().ToString();
                if (o.GetType() == typeof(string))
                {
                    str = (string) o;
                }

                log.Info(Assembly.GetCallingAssembly().GetName().Version?.ToString() + " (" + str + ") " + info);
            }
            catch (Exception)
            {
                // no logging if we can not log an error
            }
        }

        public static void Log(Exception ex, string info, object o)
        {
            try
            {
                var str = o.GetType().ToString();
                if (o is string s)
                {
                    str = s;
                }

                var messageText = " (" + str + ") " + info; //full log message

                if (ex != null)
                {
                    messageText += " " + ex.Message + " " + ex.StackTrace;
                }

                var md5Hash = GetMD5Hash(messageText);
                lock (htError.SyncRoot)
                {
                    if (!htError.ContainsKey(md5Hash))
                    {
                        htError.Add(md5Hash, messageText);
                        var callingAssembly = Assembly.GetCallingAssembly().GetName();
                        log.Error(md5Hash + " " + callingAssembly.Version?.ToString() + " (" + str + ") " + info, ex);
                    }
                }
            }
            catch (Exception)
            {
                // no logging if we can not log an error
            }
        }

        public static string GetMD5Hash(string TextToHash)
        {
            //check Texttohash-string for valid value
            if ((TextToHash == null) || (TextToHash.Length == 0))
            {
                return string.Empty;
            }

            //Compute MD5 hash of the Texttohash for the code page 1252 byte array
            var md5 = new MD5CryptoServiceProvider();
            var defaultBytes = Encoding.GetEncoding(1252).GetBytes(TextToHash);
            var result = md5.ComputeHash(defaultBytes);
            return BitConverter.ToString(result).Replace("-", "");
        }
    }
}

namespace PrinterDriverDLL
{
    /// <summary>
    /// Second name of Tortalin.Common.Logging.Logger: the same static methods through
    /// inheritance. Internal, so callers importing both namespaces see only one Logger; the
    /// registration program, which names PrinterDriverDLL.Logger, is let in by InternalsVisibleTo
    /// at the top of this file.
    /// </summary>
    internal class Logger : Tortalin.Common.Logging.Logger
    {
    }
}
