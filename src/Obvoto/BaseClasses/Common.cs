namespace Obvoto.BaseClasses
{
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Text;
  using Microsoft.Win32;
  using Microsoft.Win32.SafeHandles;

  /// <summary>
  /// Helpers shared by the applications.
  /// </summary>
  public static class Common
  {
    /// <summary>
    /// Pixel sizes of the shell's image-list sizes: large, small, extra large, system small, jumbo.
    /// </summary>
    private static readonly int[] IconSizes = { 32, 16, 48, 16, 256 };

    /// <summary>
    /// MiniDumpWithFullMemory | MiniDumpWithHandleData | MiniDumpWithThreadInfo.
    /// </summary>
    private const int MiniDumpType = 0x2 | 0x4 | 0x1000;

    [DllImport("dbghelp.dll", SetLastError = true)]
    private static extern bool MiniDumpWriteDump(IntPtr process, int processId, SafeFileHandle file, int dumpType, IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

    /// <summary>
    /// True when the command line holds the argument (case ignored).
    /// </summary>
    public static bool CommandLineIncludes(string[] commandLine, string argument)
    {
      if (commandLine == null)
        return false;
      foreach (string item in commandLine)
        if (string.Equals(item.Trim(), argument, StringComparison.OrdinalIgnoreCase))
          return true;
      return false;
    }

    /// <summary>
    /// The file of the lock LockInstance took; kept open, as closing it ends the lock.
    /// </summary>
    private static FileStream instanceLock;

    /// <summary>
    /// Take a lock that one process of the user can hold at a time, until it ends: a lock on the file
    /// "name.lock" in the user's application-data folder (under Mono a named Mutex is seen by its own
    /// process only).
    /// </summary>
    /// <returns>False when another process holds the lock.</returns>
    public static bool LockInstance(string name)
    {
      string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
      Directory.CreateDirectory(folder);
      FileStream file = new FileStream(Path.Combine(folder, name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
      try
      {
        file.Lock(0, 1);
      }
      catch (IOException)
      {
        file.Dispose();
        return false;
      }
      instanceLock = file;
      return true;
    }

    /// <summary>
    /// The program registered to open files of an extension (HKEY_CLASSES_ROOT\.ext, then the open
    /// command of its file type).
    /// </summary>
    /// <param name="extension">The extension, with or without its dot.</param>
    /// <param name="description">Set to the program's description (its file description, else its
    /// name), "" when no program is registered.</param>
    /// <returns>The program's path; "" when no program is registered.</returns>
    public static string GetApplicationForExtension(string extension, ref string description)
    {
      description = "";
      if (string.IsNullOrEmpty(extension))
        return "";
      if (!extension.StartsWith("."))
        extension = "." + extension;

      string fileType = ReadDefaultValue(extension);
      if (fileType.Length == 0)
        return "";
      string application = ExecutableOfCommand(ReadDefaultValue(fileType + @"\shell\open\command"));
      if (application.Length == 0)
        return "";

      try
      {
        if (File.Exists(application))
          description = FileVersionInfo.GetVersionInfo(application).FileDescription ?? "";
      }
      catch (Exception)
      {
        // No version information in the file.
      }
      if (description.Length == 0)
        description = Path.GetFileNameWithoutExtension(application);
      return application;
    }

    /// <summary>
    /// The icon of a file or folder, at 32 pixels.
    /// </summary>
    public static Icon GetPathIcon(string path)
    {
      return GetPathIcon(path, 0);
    }

    /// <summary>
    /// The icon of a file or folder: the one associated with it, else the system's program icon.
    /// </summary>
    /// <param name="size">The shell's image-list size: 0 large (32 pixels), 1 small (16), 2 extra large
    /// (48), 3 system small (16), 4 jumbo (256). The icon's image nearest to that size is taken.</param>
    public static Icon GetPathIcon(string path, int size)
    {
      int pixels = IconSizes[(size >= 0 && size < IconSizes.Length) ? size : 0];
      Icon icon = null;
      try
      {
        icon = Icon.ExtractAssociatedIcon(path);
      }
      catch (Exception)
      {
        // A folder, or a path the system has no icon for.
      }
      return new Icon(icon ?? SystemIcons.WinLogo, pixels, pixels);
    }

    /// <summary>
    /// True when a COM class is registered (HKEY_CLASSES_ROOT\CLSID\{classId}).
    /// </summary>
    public static bool IsComPresent(string classId)
    {
      try
      {
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + classId))
          return key != null;
      }
      catch (Exception)
      {
        return false;
      }
    }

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

    /// <summary>
    /// Write a dump of this process into a folder, named after the application and the time, and keep
    /// only the newest dumps there. Where the system has a dump writer (Windows) it writes a minidump
    /// (.dmp); elsewhere a text file (.txt) with what the runtime can report: process facts, loaded
    /// assemblies and the current stack. Errors are swallowed: this runs while handling another error.
    /// </summary>
    /// <param name="folder">The dump folder; created when missing.</param>
    /// <param name="keep">How many dumps of this application to keep.</param>
    public static void WriteMemoryDump(string folder, int keep)
    {
      try
      {
        Directory.CreateDirectory(folder);
        string application = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        string name = Path.Combine(folder, application + "_" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture));
        using (Process process = Process.GetCurrentProcess())
        {
          if (!WriteMiniDump(process, name + ".dmp"))
            File.WriteAllText(name + ".txt", ProcessReport(process));
        }

        // The names differ only in their time stamps, so they sort from the oldest.
        string[] dumps = Directory.GetFiles(folder, application + "_*");
        Array.Sort(dumps, StringComparer.Ordinal);
        for (int i = 0; i < dumps.Length - keep; i++)
          File.Delete(dumps[i]);
      }
      catch (Exception)
      {
        // No dump; the error being handled is still traced by the caller.
      }
    }

    private static string ReadDefaultValue(string classesRootKey)
    {
      try
      {
        using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(classesRootKey))
          return (key == null) ? "" : (key.GetValue("") as string ?? "");
      }
      catch (Exception)
      {
        return "";
      }
    }

    /// <summary>
    /// The program of an open command such as "C:\Program Files\Player\player.exe" "%1".
    /// </summary>
    private static string ExecutableOfCommand(string command)
    {
      command = Environment.ExpandEnvironmentVariables(command).Trim();
      if (command.StartsWith("\""))
      {
        int end = command.IndexOf('"', 1);
        return (end < 0) ? command.Substring(1) : command.Substring(1, end - 1);
      }
      int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
      if (exe >= 0)
        return command.Substring(0, exe + 4);
      int space = command.IndexOf(' ');
      return (space < 0) ? command : command.Substring(0, space);
    }

    private static bool WriteMiniDump(Process process, string path)
    {
      if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        return false;
      try
      {
        bool written;
        using (FileStream file = new FileStream(path, FileMode.Create))
          written = MiniDumpWriteDump(process.Handle, process.Id, file.SafeFileHandle, MiniDumpType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        if (!written)
          File.Delete(path);
        return written;
      }
      catch (Exception)
      {
        File.Delete(path);
        return false;
      }
    }

    private static string ProcessReport(Process process)
    {
      StringBuilder text = new StringBuilder();
      text.AppendLine("Dump of " + AppDomain.CurrentDomain.FriendlyName + " at " + DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
      text.AppendLine("Process: " + process.ProcessName + " (" + process.Id + "), started " + process.StartTime.ToString("o", CultureInfo.InvariantCulture));
      text.AppendLine("Threads: " + process.Threads.Count + ", working set: " + process.WorkingSet64 + " bytes, managed heap: " + GC.GetTotalMemory(false) + " bytes");
      text.AppendLine("Runtime: " + Environment.Version + (Environment.Is64BitProcess ? ", 64-bit" : ", 32-bit") + " on " + Environment.OSVersion);
      text.AppendLine();
      text.AppendLine("Loaded assemblies:");
      foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        text.AppendLine("  " + assembly.FullName);
      text.AppendLine();
      text.AppendLine("Stack of the writing thread (other threads' stacks cannot be read here):");
      text.AppendLine(Environment.StackTrace);
      return text.ToString();
    }
  }
}
