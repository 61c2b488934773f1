namespace Obvoto.BaseClasses
{
  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Diagnostics;
  using System.Globalization;
  using System.IO;
  using System.Reflection;
  using System.Threading;
  using System.Windows.Forms;

  /// <summary>
  /// Facts about the machine and the runtime: written to the trace log and reported to the company's
  /// server.
  /// </summary>
  public static class SystemInfo
  {
    /// <summary>
    /// Holds the time of the last report to the server (UTC, round-trip format).
    /// </summary>
    private static string LastReportFile
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obvoto", "SystemInfoReport.txt"); }
    }

    private const int ReportTimeOutMs = 30 * 1000;

    /// <summary>
    /// True on Windows 8 (NT 6.2) and later.
    /// </summary>
    public static bool IsWindows8OrHigher()
    {
      OperatingSystem os = Environment.OSVersion;
      return os.Platform == PlatformID.Win32NT && os.Version >= new Version(6, 2);
    }

    /// <summary>
    /// Write the machine and runtime facts to the trace log (Log), one line each.
    /// </summary>
    public static void DumpSystemInfo(string applicationName)
    {
      Log.Instance.TraceIn("SystemInfo", "DumpSystemInfo");
      foreach (KeyValuePair<string, string> fact in Facts(applicationName))
        Log.Instance.TraceLine(TraceLevel.Info, fact.Key + ": " + fact.Value);
      Log.Instance.TraceOut("SystemInfo", "DumpSystemInfo");
    }

    /// <summary>
    /// Post the machine and runtime facts to the server in the background (as form fields), unless the
    /// last successful report is less than minInterval ago. Returns at once.
    /// </summary>
    public static void ReportSystemInfoToObvotoServerAsync(string url, TimeSpan minInterval)
    {
      Thread thread = new Thread(delegate () { Report(url, minInterval); });
      thread.IsBackground = true;
      thread.Start();
    }

    /// <summary>
    /// The report itself; true when the server took it.
    /// </summary>
    internal static bool Report(string url, TimeSpan minInterval)
    {
      Log.Instance.TraceInit();
      bool reported = false;
      try
      {
        DateTime last;
        if (File.Exists(LastReportFile) &&
          DateTime.TryParse(File.ReadAllText(LastReportFile).Trim(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out last) &&
          DateTime.UtcNow - last < minInterval)
        {
          Log.Instance.TraceLine(TraceLevel.Info, "System info was reported at " + last.ToString("o", CultureInfo.InvariantCulture) + "; not due yet.");
        }
        else
        {
          NameValueCollection fields = new NameValueCollection();
          Assembly application = Assembly.GetEntryAssembly();
          foreach (KeyValuePair<string, string> fact in Facts(application == null ? "" : application.GetName().Name))
            fields.Add(fact.Key, fact.Value);
          using (WebClientTimeOut client = new WebClientTimeOut())
          {
            client.TimeOut = ReportTimeOutMs;
            client.UploadValues(url, "POST", fields);
          }
          Directory.CreateDirectory(Path.GetDirectoryName(LastReportFile));
          File.WriteAllText(LastReportFile, DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
          reported = true;
          Log.Instance.TraceLine(TraceLevel.Info, "System info reported.");
        }
      }
      catch (Exception ex)
      {
        Log.Instance.TraceLine(TraceLevel.Warning, "System info not reported: " + ex.Message);
      }
      Log.Instance.TraceTerminate();
      return reported;
    }

    private static List<KeyValuePair<string, string>> Facts(string applicationName)
    {
      List<KeyValuePair<string, string>> facts = new List<KeyValuePair<string, string>>();
      Assembly application = Assembly.GetEntryAssembly();
      facts.Add(Fact("Application", applicationName));
      facts.Add(Fact("ApplicationVersion", application == null ? "" : application.GetName().Version.ToString()));
      facts.Add(Fact("OperatingSystem", Environment.OSVersion.VersionString));
      facts.Add(Fact("OperatingSystem64Bit", Environment.Is64BitOperatingSystem.ToString()));
      facts.Add(Fact("Process64Bit", Environment.Is64BitProcess.ToString()));
      facts.Add(Fact("Runtime", RuntimeName()));
      facts.Add(Fact("Processors", Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture)));
      using (Process process = Process.GetCurrentProcess())
        facts.Add(Fact("WorkingSetBytes", process.WorkingSet64.ToString(CultureInfo.InvariantCulture)));
      facts.Add(Fact("Culture", CultureInfo.CurrentCulture.Name));
      facts.Add(Fact("UICulture", CultureInfo.CurrentUICulture.Name));
      try
      {
        Screen[] screens = Screen.AllScreens;
        for (int i = 0; i < screens.Length; i++)
          facts.Add(Fact("Screen" + i, screens[i].Bounds.Width + "x" + screens[i].Bounds.Height + " " + screens[i].BitsPerPixel + " bit" + (screens[i].Primary ? ", primary" : "")));
      }
      catch (Exception)
      {
        facts.Add(Fact("Screen", "none"));
      }
      return facts;
    }

    private static KeyValuePair<string, string> Fact(string name, string value)
    {
      return new KeyValuePair<string, string>(name, value);
    }

    /// <summary>
    /// The CLR version, and Mono's own name where the program runs on Mono.
    /// </summary>
    private static string RuntimeName()
    {
      string name = "CLR " + Environment.Version;
      Type mono = Type.GetType("Mono.Runtime");
      MethodInfo displayName = (mono == null) ? null : mono.GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Static);
      if (displayName != null)
        name += ", Mono " + displayName.Invoke(null, null);
      return name;
    }
  }
}
