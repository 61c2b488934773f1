// Stand-in: the video file format of the simulated capture device (see VideoCaptureApiExNative.cs).
// The real device writes MPEG-4 files; the stand-in writes frames of its own simple format instead:
//   "VCSF", int32 count of metadata entries, each (string key, int32 length, bytes),
//   then frames until the end: int64 time in ms, bool key frame, int32 length, payload.
// The first three payload bytes are the colour the frame shows.
namespace Obvoto.VideoCapture
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;
  using System.Text;

  /// <summary>
  /// Reads and writes the stand-in device's video files.
  /// </summary>
  internal sealed class StandInVideoFile
  {
    public const int FrameMs = 40;
    public const int FramesPerGop = 10;
    public const int FrameBytes = 2048;
    private static readonly byte[] Magic = Encoding.ASCII.GetBytes("VCSF");

    /// <summary>
    /// One frame: its time and the colour it shows.
    /// </summary>
    public struct Frame
    {
      public long TimeMs;
      public bool Key;
      public Color Colour;
    }

    public readonly Dictionary<string, byte[]> Metadata = new Dictionary<string, byte[]>();
    public readonly List<Frame> Frames = new List<Frame>();

    public ulong DurationMs
    {
      get { return Frames.Count == 0 ? 0 : (ulong)(Frames[Frames.Count - 1].TimeMs + FrameMs); }
    }

    public List<ulong> GopStartPositionsMs()
    {
      List<ulong> gops = new List<ulong>();
      foreach (Frame frame in Frames)
        if (frame.Key)
          gops.Add((ulong)frame.TimeMs);
      return gops;
    }

    /// <summary>
    /// The frame shown at a position: the last one that starts at or before it.
    /// </summary>
    public Color ColourAt(long positionMs)
    {
      Color colour = Color.Black;
      foreach (Frame frame in Frames)
      {
        if (frame.TimeMs > positionMs)
          break;
        colour = frame.Colour;
      }
      return colour;
    }

    /// <summary>
    /// The colour the live input shows at a time: it cycles through the hues every 10 s.
    /// </summary>
    public static Color LiveColour(long timeMs)
    {
      double hue = (timeMs % 10000) / 10000.0 * 6.0;
      int sector = (int)hue;
      int rise = (int)((hue - sector) * 255);
      int[][] rgb = { new[] { 255, rise, 0 }, new[] { 255 - rise, 255, 0 }, new[] { 0, 255, rise },
                      new[] { 0, 255 - rise, 255 }, new[] { rise, 0, 255 }, new[] { 255, 0, 255 - rise } };
      int[] c = rgb[sector % 6];
      return Color.FromArgb(c[0], c[1], c[2]);
    }

    public static bool IsVideoFile(string path)
    {
      try
      {
        using (FileStream stream = File.OpenRead(path))
        {
          byte[] head = new byte[4];
          return stream.Read(head, 0, 4) == 4 && Encoding.ASCII.GetString(head) == "VCSF";
        }
      }
      catch (Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Read a file; a frame cut off at the end (a file still being written) is left out.
    /// </summary>
    public static StandInVideoFile Read(string path)
    {
      StandInVideoFile video = new StandInVideoFile();
      using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "VCSF")
          throw new InvalidDataException("Not a video file of the stand-in device: " + path);
        int entries = reader.ReadInt32();
        for (int i = 0; i < entries; ++i)
        {
          string key = reader.ReadString();
          video.Metadata[key] = reader.ReadBytes(reader.ReadInt32());
        }
        while (stream.Length - stream.Position >= 13)
        {
          Frame frame = new Frame();
          frame.TimeMs = reader.ReadInt64();
          frame.Key = reader.ReadBoolean();
          int length = reader.ReadInt32();
          byte[] payload = reader.ReadBytes(length);
          if (payload.Length < length || length < 3)
            break;
          frame.Colour = Color.FromArgb(payload[0], payload[1], payload[2]);
          video.Frames.Add(frame);
        }
      }
      return video;
    }

    public static void WriteHeader(BinaryWriter writer, IDictionary<string, byte[]> metadata)
    {
      writer.Write(Magic);
      writer.Write(metadata == null ? 0 : metadata.Count);
      if (metadata == null)
        return;
      foreach (KeyValuePair<string, byte[]> entry in metadata)
      {
        writer.Write(entry.Key);
        writer.Write(entry.Value.Length);
        writer.Write(entry.Value);
      }
    }

    public static void WriteFrame(BinaryWriter writer, long timeMs, bool key, Color colour)
    {
      byte[] payload = new byte[FrameBytes];
      payload[0] = colour.R;
      payload[1] = colour.G;
      payload[2] = colour.B;
      writer.Write(timeMs);
      writer.Write(key);
      writer.Write(payload.Length);
      writer.Write(payload);
    }

    /// <summary>
    /// Write the frames of the given spans [start, stop) in ms one after the other, starting at time 0.
    /// </summary>
    public void WriteSpans(string path, IDictionary<string, byte[]> metadata, IEnumerable<KeyValuePair<ulong, ulong>> spans)
    {
      using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
      {
        WriteHeader(writer, metadata);
        long index = 0;
        foreach (KeyValuePair<ulong, ulong> span in spans)
          foreach (Frame frame in Frames)
            if ((ulong)frame.TimeMs >= span.Key && (ulong)frame.TimeMs < span.Value)
            {
              WriteFrame(writer, index * FrameMs, index % FramesPerGop == 0, frame.Colour);
              ++index;
            }
      }
    }

    /// <summary>
    /// An image of a frame: its colour with the time written on it.
    /// </summary>
    public static Bitmap Picture(Color colour, long timeMs, bool wide)
    {
      Bitmap bitmap = new Bitmap(640, wide ? 360 : 480);
      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        graphics.Clear(colour);
        TimeSpan time = TimeSpan.FromMilliseconds(timeMs);
        graphics.DrawString(time.ToString(@"hh\:mm\:ss\.fff"), SystemFonts.DefaultFont, Brushes.White, 10, 10);
      }
      return bitmap;
    }
  }
}
