/*
 * Wraps one static log4net logger so that each message is echoed to the console and then written
 * at the matching log4net level. Setup must run first. It loads the XML configuration and moves
 * the first rolling file appender into a monthly subfolder with a timestamped file name. WriteLine
 * and the exception overload both pass their text to Log(string, string, LogType), which builds a
 * "topic | detail" line. Every logging method swallows its own exceptions, so a failure while
 * logging never reaches the caller.
 */
using System;
using System.Reflection;
using System.IO;

namespace Quavedex.SLIcAPI
{
    /// <summary>
    /// Logger class to manage all application logging.
    /// </summary>    
    public class Logger
    {
        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public enum LogType
        {
            Warning,
            Error,
            Fatal,
            Info // log level will dictate whether to log messages of this type or not
        }
        public static void Setup(string logFileRootPath, int maxFileSize, int maxSizeRollBackups)
        {
            // With no arguments this reads the log4net settings from the application configuration
            // file; if none are found, the else branch reports it.
            log4net.Config.XmlConfigurator.Configure();
            if (_logger.Logger.Repository.Configured)
            {
                foreach (log4net.Appender.IAppender appender in _logger.Logger.Repository.GetAppenders())
                {
                    if (appender is log4net.Appender.RollingFileAppender)
                    {
                        log4net.Appender.RollingFileAppender fileAppender = (log4net.Appender.RollingFileAppender)appender;
                        fileAppender.MaxFileSize = maxFileSize;
                        fileAppender.MaxSizeRollBackups = maxSizeRollBackups;
                        FileInfo fi = new FileInfo(fileAppender.File);
                        string added = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                        string date = DateTime.Now.ToString("yyyyMM");
                        // logFileRootPath is joined without a separator, so it must already end in
                        // one.
                        string subDir = logFileRootPath + date + Path.DirectorySeparatorChar; // get path like "01_Server\201811\"
                        if(!Directory.Exists(subDir)) // create path if doesn't exist
                        {
                            Directory.CreateDirectory(subDir);
                        }
                        // Keeps the configured file name but prefixes it with the timestamp, so
                        // "app.log" becomes subDir + "yyyyMMdd_HHmmss.app.log".
                        fileAppender.File = subDir + added + "." + fi.Name;
                        // Needed for the new path and size limits to take effect; the break leaves
                        // any later rolling file appenders unchanged.
                        fileAppender.ActivateOptions();
                        break;
                    }
                }
            }
            else
            {
                Console.WriteLine("Log4Net configuration invalid/not found");
            }
        }
        public static void WriteLine(string outText = "", LogType logType = LogType.Info)
        {
            Log("Console", outText, logType);
        }
        public static void Log(Exception ex, string topic, object detail = null, LogType logType = LogType.Error)
        {
            try
            {
                Console.ForegroundColor = ConsoleColor.DarkYellow;
                string exceptionDetail = ex.Message + Environment.NewLine + ex.StackTrace;
                Console.WriteLine(exceptionDetail);
                // Sets the colour to White, not back to whatever it was before.
                Console.ForegroundColor = ConsoleColor.White;
                string dataType = "";
                if(detail != null)
                {
                    // Only the runtime type name of detail is appended to the topic; its value is
                    // never written.
                    dataType = " (" + detail.GetType()?.ToString() + ")";
                }
                // The exception text reaches the console twice: once in colour above and once more
                // from Log with its level prefix.
                Log(topic + dataType, exceptionDetail, logType);
            }
            catch(Exception) {}
        }
        /// <summary>
        /// Main log writer method.
        /// </summary>
        /// <param name="topic">The thing you are logging</param>
        /// <param name="detail">What you want to log</param>
        /// <param name="logType">Type of log to execute</param>
        public static void Log(string topic, string detail, LogType logtype)
        {
            try
            {
                string logString = topic + " | " + detail;
                Console.WriteLine(logtype.ToString() + " | " + logString);
                // A LogType value outside the four named members matches no case, so it is only
                // echoed to the console.
                switch (logtype)
                {
                    case LogType.Warning:
                        _logger.Warn(logString);
                        break;
                    case LogType.Error:
                        _logger.Error(logString);
                        break;
                    case LogType.Fatal:
                        _logger.Fatal(logString);
                        break;
                    case LogType.Info:
                        _logger.Info(logString);
                        break;
                }
            }
            catch(Exception) {}
        }
    }
}
