namespace Obvoto.BaseClasses
{
  using System;
  using System.Diagnostics;

  /// <summary>
  /// Helpers shared by the applications.
  /// </summary>
  public static class Common
  {
    /// <summary>
    /// Write an exception to the system event log where there is one.
    /// </summary>
    /// <param name="source">Event source, usually the product name.</param>
    /// <param name="ex">The exception; null writes a line without details.</param>
    public static void WriteExceptionToEventLog(string source, Exception ex)
    {
      try
      {
        string text = (ex == null) ? "Unknown error." : ex.ToString();
        EventLog.WriteEntry(source, text, EventLogEntryType.Error);
      }
      catch (Exception)
      {
        // No event log on this system, or no right to write to it.
      }
    }
  }
}
