// Stand-in for iTunes' scripting object (the "iTunes.Application" COM object of the host program iTunes),
// which this machine lacks. Only the members Obvoto.BaseClasses.iTunes.iTunesHelper calls. It is registered
// in stubs/registry the way a managed COM class is (ProgId -> CLSID -> InprocServer32 Class/Assembly). The
// library is kept in itunes-library.txt (one path a line) in the stand-ins' folder (StandInFolder).
namespace iTunesLib
{
  using System;
  using System.IO;
  using System.Linq;
  using StandIns;

  /// <summary>
  /// The program's scripting object.
  /// </summary>
  public class iTunesApp : IiTunes
  {
    private const string LibraryFile = "itunes-library.txt";
    private static readonly string[] Views = { "Music", "Movies", "TV Shows", "Podcasts" };

    public string Version
    {
      get { return "1.0 (stand-in)"; }
    }

    public bool AddFileToLibrary(string filePath)
    {
      string path = Path.GetFullPath(filePath);
      if (!File.Exists(path))
        return false;
      string library = StandInFolder.PathOf(LibraryFile);
      if (!File.Exists(library) || !File.ReadLines(library).Contains(path))
        File.AppendAllText(library, path + "\n");
      return true;
    }

    /// <summary>
    /// There is no window here: only checks that the library has the view.
    /// </summary>
    public bool ShowLibraryView(string name)
    {
      return Views.Contains(name, StringComparer.OrdinalIgnoreCase);
    }
  }
}
