// Stand-in for iTunes' scripting object (the "iTunes.Application" COM object of the host program iTunes),
// which this machine lacks. Only the members Obvoto.BaseClasses.iTunes.iTunesHelper calls. It is registered
// in stubs/registry the way a managed COM class is (ProgId -> CLSID -> InprocServer32 Class/Assembly). The
// library is kept in itunes-library.txt (one path a line) in the stand-ins' folder (StandInFolder).
namespace iTunesLib
{
  /// <summary>
  /// The program's scripting interface.
  /// </summary>
  public interface IiTunes
  {
    /// <summary>
    /// The program's version.
    /// </summary>
    string Version { get; }

    /// <summary>
    /// Import a file into the library (once).
    /// </summary>
    /// <returns>True when the file is in the library.</returns>
    bool AddFileToLibrary(string filePath);

    /// <summary>
    /// Show one of the library's views (such as "Movies") in the program's window.
    /// </summary>
    /// <returns>True when the library has that view.</returns>
    bool ShowLibraryView(string name);
  }
}
