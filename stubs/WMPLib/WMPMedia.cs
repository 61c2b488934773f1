// Stand-in for WMPLib, the COM interop library of Windows Media Player, which this machine lacks (no
// COM, no Windows Media Player). Only the members the finish page uses; the library the player is given is
// kept in wmp-library.txt (one path a line) in the stand-ins' folder (StandInFolder).
namespace WMPLib
{
  /// <summary>
  /// A library item.
  /// </summary>
  internal sealed class WMPMedia : IWMPMedia
  {
  }
}
