namespace Obvoto.VideoCapture
{
  using System.Collections.Generic;

  /// <summary>
  /// Response to Player_OpenFile with the GOP start positions and the clips copied into managed lists.
  /// </summary>
  public class VideoCapture_PlayerOpenResponseManaged
  {
    /// <summary>
    /// The native response.
    /// </summary>
    public VideoCapture_PlayerOpenResponse data;

    /// <summary>
    /// Start position of each GOP in milliseconds.
    /// </summary>
    public List<ulong> gopStartPositionsMs;

    /// <summary>
    /// Clip list stored with the file.
    /// </summary>
    public List<VideoCapture_Clip> clipList;
  }
}
