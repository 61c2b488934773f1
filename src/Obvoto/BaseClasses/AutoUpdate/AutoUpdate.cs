namespace Obvoto.BaseClasses.AutoUpdate
{
  using System;
  using System.Diagnostics;
  using System.Drawing;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;
  using Obvoto.BaseClasses.Localization;
  using Obvoto.BaseClasses.UI;

  /// <summary>
  /// The update check at start: reads the update information (see UpdateInformation for its format)
  /// and offers a newer version to the user.
  /// </summary>
  public class AutoUpdate
  {
    private const int TimeOutMs = 10 * 1000;

    private readonly string language;

    /// <summary>
    /// Asks the user about an offer (title, message, icon): OK installs, No skips the version, Cancel
    /// goes on. Tests replace it.
    /// </summary>
    internal Func<string, string, Icon, DialogResult> Ask = AskUser;

    /// <summary>
    /// Create the update check.
    /// </summary>
    /// <param name="applicationLanguage">The interface language; sent with the request so that the
    /// server may answer for it.</param>
    public AutoUpdate(string applicationLanguage)
    {
      language = applicationLanguage ?? "";
    }

    /// <summary>
    /// Unless checks are disabled, read the update information at url and, when it offers a version
    /// newer than currentVersion that is not lastSkippedUpdate, ask the user to install it, skip it or
    /// go on. Installing downloads the installer and starts it.
    /// </summary>
    /// <param name="lastSkippedUpdate">The version the user skipped; set when the user skips the one
    /// offered.</param>
    /// <param name="restartAsAdmin">Start the installer with administrator rights.</param>
    /// <param name="needUpgrade">Offer the version even when the user skipped it.</param>
    /// <param name="automaticRestartForFullInstaller">Set to true when a newer version is announced but
    /// its installer is not yet published, so the caller can tell the user to start again later.</param>
    /// <returns>True when the installer was started and the program should end; false when there is no
    /// offer, no answer from the server, or the user did not install.</returns>
    public bool CheckForUpdates(string url, string productName, Icon productIcon, string currentVersion, ref string lastSkippedUpdate, bool updateChecksDisabled, bool restartAsAdmin, bool needUpgrade, ref bool automaticRestartForFullInstaller)
    {
      if (updateChecksDisabled)
        return false;

      Log.Instance.TraceIn("AutoUpdate", "CheckForUpdates");
      bool installerStarted = false;
      UpdateInformation offer = Read(url);
      if (offer != null && offer.IsOffered(currentVersion, lastSkippedUpdate, needUpgrade))
      {
        Log.Instance.TraceLine(TraceLevel.Info, "Version " + offer.Version + " is offered.");
        if (offer.Installer.Length == 0)
        {
          automaticRestartForFullInstaller = true;
        }
        else
        {
          string message = string.Format(Loc.GetString("AutoUpdate_Message"), productName, offer.Version, currentVersion);
          DialogResult answer = Ask(Loc.GetString("AutoUpdate_Title"), message, productIcon);
          if (answer == DialogResult.OK)
            installerStarted = Install(new Uri(new Uri(url), offer.Installer), restartAsAdmin);
          else if (answer == DialogResult.No)
            lastSkippedUpdate = offer.Version.ToString();
        }
      }
      Log.Instance.TraceOut("AutoUpdate", "CheckForUpdates");
      return installerStarted;
    }

    private static DialogResult AskUser(string title, string message, Icon icon)
    {
      return AdvancedMessageBox.Ask("", title, message, icon,
        Loc.GetString("AutoUpdate_ButtonInstall"), Loc.GetString("AutoUpdate_ButtonSkip"), Loc.GetString("AutoUpdate_ButtonLater"));
    }

    /// <summary>
    /// The update information, or null when the server does not answer or answers no version.
    /// </summary>
    private UpdateInformation Read(string url)
    {
      try
      {
        using (WebClientTimeOut client = new WebClientTimeOut())
        {
          client.TimeOut = TimeOutMs;
          client.Encoding = Encoding.UTF8;
          string request = url + (url.Contains("?") ? "&" : "?") + "language=" + Uri.EscapeDataString(language);
          return UpdateInformation.Parse(client.DownloadString(request));
        }
      }
      catch (Exception ex)
      {
        Log.Instance.TraceLine(TraceLevel.Warning, "No update information: " + ex.Message);
        return null;
      }
    }

    /// <summary>
    /// Download the installer into the temporary folder and start it.
    /// </summary>
    private static bool Install(Uri installer, bool restartAsAdmin)
    {
      string fileName = Path.GetFileName(installer.LocalPath);
      string path = Path.Combine(Path.GetTempPath(), (fileName.Length > 0) ? fileName : "Setup.exe");
      try
      {
        using (WebClientTimeOut client = new WebClientTimeOut())
        {
          client.TimeOut = TimeOutMs;
          client.DownloadFile(installer, path);
        }
        ProcessStartInfo start = new ProcessStartInfo(path);
        start.UseShellExecute = true;
        if (restartAsAdmin)
          start.Verb = "runas";
        Process.Start(start);
        return true;
      }
      catch (Exception ex)
      {
        Log.Instance.TraceLine(TraceLevel.Error, "Update not installed: " + ex.Message);
        AdvancedMessageBox.Show("", Loc.GetString("AutoUpdate_Title"), Loc.GetString("AutoUpdate_DownloadFailed"), Loc.GetString("OK"), MessageBoxIcon.Error);
        return false;
      }
    }
  }
}
