// Stand-in for WMPLib, the COM interop library of Windows Media Player, which this machine lacks (no
// COM, no Windows Media Player). Only the members the finish page uses; the library the player is given is
// kept in wmp-library.txt (one path a line) in the stand-ins' folder (StandInFolder).
namespace WMPLib
{
  using System.IO;
  using System.Linq;
  using StandIns;

  /// <summary>
  /// The media library, kept in wmp-library.txt.
  /// </summary>
  internal sealed class WMPMediaCollection : IWMPMediaCollection
  {
    private const string LibraryFile = "wmp-library.txt";

    /// <exception cref="FileNotFoundException">There is no such file.</exception>
    public IWMPMedia add(string bstrURL)
    {
      string path = Path.GetFullPath(bstrURL);
      if (!File.Exists(path))
        throw new FileNotFoundException("The media library cannot add a missing file.", path);
      string library = StandInFolder.PathOf(LibraryFile);
      if (!File.Exists(library) || !File.ReadLines(library).Contains(path))
        File.AppendAllText(library, path + "\n");
      return new WMPMedia();
    }
  }
}
