/*
 * Writes traces of protocol messages to a file under APCAPI.CommandLogPath, and sends info and
 * error text to log4net. The first message logged while the path is non-empty runs Initialize,
 * which deletes existing log files once per process. Error entries are deduplicated by an MD5 hash
 * of their text. After ExitThread is called, error logging stops.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Quavedex.APCAPI.Messages;
using log4net;

namespace Quavedex.APCAPI
{
  public static class Logger
  {
    /// <summary>
    /// Set on the first Initialize and never reset, so old logs are deleted at most once per
    /// process. There is no lock around it.
    /// </summary>
    private static bool _isInitialized;

    public enum FileLogMode
    {
      IN,
      OUT,
      INOUT
    }

    private static void Initialize()
    {
      if (!_isInitialized)
      {
        _isInitialized = true;

        // Only modes whose file exists are visited. A failed delete is ignored so that logging can
        // continue.
        foreach (var filelog in Enum.GetValues(typeof(FileLogMode)).Cast<FileLogMode>().Where(mode => File.Exists(LogPath(mode))))
          try
          {
            if (Directory.Exists(APCAPI.CommandLogPath))  File.Delete(LogPath(filelog));
          }
          catch (Exception)
          {
          }
      }
    }

    public static string LogPath(FileLogMode mode)
    {
      switch (mode)
      {
        case FileLogMode.IN:
          return Path.Combine(APCAPI.CommandLogPath, "mli_in.log");
        case FileLogMode.OUT:
          return Path.Combine(APCAPI.CommandLogPath, "mli_out.log");
        case FileLogMode.INOUT:
          return Path.Combine(APCAPI.CommandLogPath, "mli.log");
        default:
          throw new ArgumentOutOfRangeException("mode");
      }
    }

    /// <summary>
    /// Only IN and OUT build text, so INOUT returns an empty string. Any exception is swallowed,
    /// and the text built so far is returned.
    /// </summary>
    public static string Log(IMessage message, FileLogMode mode)
    {
      if (APCAPI.CommandLogPath != "") Initialize();
      string s = "";
      try
      {
        string messageTypeText = "";
        // Finds the enum member named like message.Messagetype. The text stays empty if no member
        // matches.
        foreach (var mt in Enum.GetValues(typeof(APCAPI.MESSAGETYPES)))
          if (mt.ToString() == message.Messagetype.ToString())
          {
            messageTypeText = mt.ToString();
            break;
          }
        if (message.Messagetype == APCAPI.MESSAGETYPES.NOTIFICATION)
          messageTypeText = messageTypeText + " " + APCAPI.GetNotificationName(((NotificationMessage) message).Notification.NOTIFICATION_ID);

        if (mode == FileLogMode.IN)
        {
          // The line begins with a newline, so the file starts with a blank line. The time is
          // written as a raw file-time number, and each hex byte is followed by a space.
          s = s + Environment.NewLine + DateTime.Now.ToFileTime() + " " + messageTypeText + " " + Shared.ByteArrayToString(message.GetData()) + " " + message.PlainText;
        }
        else if (mode== FileLogMode.OUT)
        {
          // Casts to CommandMessage. If the message is some other type, the cast throws, the catch
          // runs, and an empty string is returned.
          string commandText = "";
          foreach (var c in Enum.GetValues(typeof(APCAPI.COMMANDID)))
            if (c.ToString() == ((CommandMessage) message).Command.PLAIN) commandText = c.ToString();
          string payloadText = "";
          var payload = ((CommandMessage) message).Command.DATA;
          if (payload != null) payloadText = Shared.ByteArrayToString(payload);
          s = s + Environment.NewLine + DateTime.Now.ToFileTime() + " " + messageTypeText + ": " + commandText + " " + payloadText;
        }
        // Both IN and OUT append to the combined mli.log file, never to the per-mode files.
        if ((APCAPI.CommandLogPath != "") && (Directory.Exists(APCAPI.CommandLogPath)))
          using (FileStream filestream = new FileStream(LogPath(FileLogMode.INOUT), FileMode.Append, FileAccess.Write))
          {
            using (StreamWriter streamWriter = new StreamWriter(filestream))
            {
              streamWriter.Write(s);
            }
          }
      }
      catch (Exception)
      {
      }
      return s;
    }

    static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Maps each hash to its message text. It only grows, so each distinct error text is logged
    /// once per process.
    /// </summary>
    static readonly Hashtable _htError = new Hashtable();

    // ReSharper disable once InconsistentNaming
    public static System.Collections.Generic.List<string> UsedResponses = new System.Collections.Generic.List<string>();

    /// <summary>
    /// A string passed as o is used as the label; for any other object, its type name is used.
    /// Without o, the version and info are joined with no space.
    /// </summary>
    public static void Log(string info, object o = null)
    {
      try
      {
        if (o != null)
        {
          string objinfo = o.GetType().ToString();
          var @string = o as string;
          if (@string != null) objinfo = @string;
          _log.Info(Assembly.GetCallingAssembly().GetName().Version + " (" + objinfo + ") " + info);
        }
        else
          _log.Info(Assembly.GetCallingAssembly().GetName().Version + info);
      }
      catch (Exception)
      {
      }
    }

    private static bool _exitthread = false;

    /// <summary>
    /// o must be non-null. Otherwise GetType throws, the catch swallows it, and nothing is logged.
    /// The hash covers the label, info, exception message and stack trace.
    /// </summary>
    public static void Log(Exception ex, string info, object o)
    {
      if (_exitthread) return;
      try
      {
        string objinfo = o.GetType().ToString();
        var @string = o as string;
        if (@string != null) objinfo = @string;
        var msg = " (" + objinfo + ") " + info + " " + ex.Message + " " + ex.StackTrace;
        System.Diagnostics.Debug.WriteLine(msg);
        var hashcode = GetMd5Hash(msg);
        lock (_htError)
        {
          if (_htError.ContainsKey(hashcode)) return;
          _htError.Add(hashcode, msg);
        }
        {
          var version = Assembly.GetCallingAssembly().GetName();
          _log.Error(hashcode + " " + version.Version + " (" + objinfo + ") " + info, ex);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Returns 32 uppercase hex characters with no dashes, or an empty string for null or empty
    /// input.
    /// </summary>
    private static string GetMd5Hash(string textToHash)
    {
      if (string.IsNullOrEmpty(textToHash)) return string.Empty;
      MD5 md5Hasher = new MD5CryptoServiceProvider();
      byte[] data = md5Hasher.ComputeHash(Encoding.GetEncoding(1252).GetBytes(textToHash));
      return BitConverter.ToString(data).Replace("-", "");
    }

    /// <summary>
    /// Only the exception overload checks this flag, so info logging still works after the call.
    /// </summary>
    public static void ExitThread()
    {
      _exitthread = true;
    }
  }
}
