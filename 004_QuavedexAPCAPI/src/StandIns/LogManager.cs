/*
 * Stand-in for the maker's ac.Controls library (not available): the application log YesNoMessage
 * writes to, handed on to this library's Logger (log4net).
 */
using Quavedex.APCAPI;

namespace ac.Controls
{
  public class LogManager
  {
    private static readonly LogManager Instance = new LogManager();

    public static LogManager GetInstance()
    {
      return Instance;
    }

    public void AppendLogEntry(string entry, string logName, string source, bool withTime)
    {
      Logger.Log(entry, logName + " " + source);
    }
  }
}
