namespace Obvoto.BaseClasses.AutoUpdate
{
  using System;

  /// <summary>
  /// What the update server offers. The update information is plain UTF-8 text, one "key=value" a line;
  /// lines starting with '#' and unknown keys are ignored:
  ///   version=1.2.0.0
  ///   installer=http://www.capturevendor.example/download/VideoCaptureSetup.exe
  /// "version" is the newest version; "installer" its installer, absolute or relative to the update
  /// information's URL, empty or missing while that version is announced but not yet published.
  /// </summary>
  internal sealed class UpdateInformation
  {
    private UpdateInformation(Version version, string installer)
    {
      Version = version;
      Installer = installer;
    }

    public Version Version { get; private set; }

    public string Installer { get; private set; }

    /// <summary>
    /// Read update information; null when it names no valid version.
    /// </summary>
    public static UpdateInformation Parse(string text)
    {
      Version version = null;
      string installer = "";
      foreach (string rawLine in text.Split('\n'))
      {
        string line = rawLine.Trim();
        int separator = line.IndexOf('=');
        if (line.StartsWith("#") || separator <= 0)
          continue;
        string key = line.Substring(0, separator).Trim();
        string value = line.Substring(separator + 1).Trim();
        if (key == "version")
          Version.TryParse(value, out version);
        else if (key == "installer")
          installer = value;
      }
      return (version == null) ? null : new UpdateInformation(version, installer);
    }

    /// <summary>
    /// True when the version offered is newer than the current one and is not the one the user skipped.
    /// </summary>
    /// <param name="needUpgrade">Offer a skipped version all the same.</param>
    public bool IsOffered(string currentVersion, string lastSkippedUpdate, bool needUpgrade)
    {
      Version current, skipped;
      if (Version.TryParse(currentVersion, out current) && Version <= current)
        return false;
      return needUpgrade || !Version.TryParse(lastSkippedUpdate ?? "", out skipped) || skipped != Version;
    }
  }
}
