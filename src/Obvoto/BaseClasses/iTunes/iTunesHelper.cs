namespace Obvoto.BaseClasses.iTunes
{
  using System;
  using System.Runtime.InteropServices;
  using iTunesLib;
  using Microsoft.Win32;

  /// <summary>
  /// Adds videos to the iTunes library through iTunes' scripting object ("iTunes.Application"). The
  /// object is found through its registration: ProgId, class id, and the class's type and assembly as a
  /// managed COM class is registered. Create, Initialize, use, Release; one instance per thread.
  /// </summary>
  public class iTunesHelper
  {
    private const string ProgId = "iTunes.Application";
    private const string MoviesView = "Movies";

    private IiTunes application;

    /// <summary>
    /// True when iTunes' scripting object is registered on this machine.
    /// </summary>
    public static bool IsiTunesInstalled()
    {
      return ScriptingType() != null;
    }

    /// <summary>
    /// Start (or reach) iTunes.
    /// </summary>
    /// <returns>False when iTunes is not installed or does not start.</returns>
    public bool Initialize()
    {
      Type type = ScriptingType();
      if (type == null)
        return false;
      try
      {
        application = (IiTunes)Activator.CreateInstance(type);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// iTunes' version; "" before Initialize.
    /// </summary>
    public string Version
    {
      get { return (application == null) ? "" : application.Version; }
    }

    /// <summary>
    /// Import a video into the library.
    /// </summary>
    /// <returns>True when the video is in the library.</returns>
    public bool AddFileToLibrary(string path)
    {
      try
      {
        return application != null && application.AddFileToLibrary(path);
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Show the library's movies in iTunes' window.
    /// </summary>
    public bool SetView_Movies()
    {
      try
      {
        return application != null && application.ShowLibraryView(MoviesView);
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Let go of iTunes (it keeps running).
    /// </summary>
    public void Release()
    {
      if (application != null && Marshal.IsComObject(application))
        Marshal.ReleaseComObject(application);
      application = null;
    }

    /// <summary>
    /// The type of the registered scripting object; null when it is not registered or not loadable.
    /// </summary>
    private static Type ScriptingType()
    {
      try
      {
        string classId = Registry.GetValue(@"HKEY_CLASSES_ROOT\" + ProgId + @"\CLSID", "", null) as string;
        if (string.IsNullOrEmpty(classId))
          return null;
        string server = @"HKEY_CLASSES_ROOT\CLSID\" + classId + @"\InprocServer32";
        string typeName = Registry.GetValue(server, "Class", null) as string;
        string assembly = Registry.GetValue(server, "Assembly", null) as string;
        if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(assembly))
          return null;
        Type type = Type.GetType(typeName + ", " + assembly, false);
        return (type != null && typeof(IiTunes).IsAssignableFrom(type)) ? type : null;
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
