// Shared by the stand-ins for outside programs (stubs/WMPLib, stubs/iTunes, stubs/YouTube; the player
// scripts in stubs/players compute the same folder): the folder where they record what they were handed,
// so that a user or a test can read it. It is the environment variable VIDEOCAPTURE_STANDIN_DIR, else
// "VideoCapture stand-ins" in the user's data folder (~/.config here).
namespace StandIns
{
  using System;
  using System.IO;

  internal static class StandInFolder
  {
    public const string Variable = "VIDEOCAPTURE_STANDIN_DIR";

    /// <summary>
    /// Path of a file or folder in the stand-ins' folder; the folder is created when missing. Read each
    /// time, so that a changed environment variable takes effect at once.
    /// </summary>
    public static string PathOf(string name)
    {
      string folder = Environment.GetEnvironmentVariable(Variable);
      if (string.IsNullOrEmpty(folder))
        folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VideoCapture stand-ins");
      Directory.CreateDirectory(folder);
      return Path.Combine(folder, name);
    }
  }
}
