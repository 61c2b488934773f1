// Stand-in for YouTube's sign-in (OAuth 2.0) and data services (video categories, video upload), which
// are not rebuilt here (nor is their client library served): YouTubeStreamingManager calls this instead.
// It works in the process on the folder "YouTube" in the stand-ins' folder (StandInFolder):
// - Sign-in accepts any client id, secret and account: the sign-in page returns to an address carrying a
//   one-time code, which is exchanged for an access token. Issued tokens are kept in tokens.txt (one
//   "token<TAB>account" a line) and stay valid.
// - Upload needs an issued token and a known category; it copies the video to <video id><extension> and
//   writes what it was handed beside it, in <video id>.xml (account, application, title, description,
//   tags, category, privacy).
// - Category names are in English whatever language is asked for.
namespace StandIns
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Threading;
  using System.Xml.Linq;

  internal static class YouTubeService
  {
    private const string FolderName = "YouTube";
    private const string TokensFile = "tokens.txt";
    private const string RedirectAddress = "http://localhost/oauth2callback";
    private const int ChunkSize = 256 * 1024;

    private static readonly KeyValuePair<string, string>[] Categories =
    {
      Category("1", "Film & Animation"), Category("2", "Autos & Vehicles"), Category("10", "Music"),
      Category("15", "Pets & Animals"), Category("17", "Sports"), Category("19", "Travel & Events"),
      Category("20", "Gaming"), Category("22", "People & Blogs"), Category("23", "Comedy"),
      Category("24", "Entertainment"), Category("25", "News & Politics"), Category("26", "Howto & Style"),
      Category("27", "Education"), Category("28", "Science & Technology"), Category("29", "Nonprofits & Activism"),
    };

    private static readonly object sync = new object();
    private static readonly Dictionary<string, string> codes = new Dictionary<string, string>();

    /// <summary>
    /// The sign-in page: the account signs in and agrees.
    /// </summary>
    /// <returns>The address the page sends the browser to, with the authorization code.</returns>
    public static string SignIn(string clientId, string account)
    {
      if (string.IsNullOrEmpty(account))
        throw new ArgumentException("No account to sign in.", "account");
      string code = NewId(32);
      lock (sync)
        codes[code] = account;
      return RedirectAddress + "?code=" + Uri.EscapeDataString(code) + "&scope=youtube.upload";
    }

    /// <summary>
    /// Exchange a one-time authorization code for an access token.
    /// </summary>
    public static string ExchangeCode(string clientId, string clientSecret, string code)
    {
      string account;
      lock (sync)
      {
        if (code == null || !codes.TryGetValue(code, out account))
          throw new UnauthorizedAccessException("The authorization code is not valid.");
        codes.Remove(code);
        string token = NewId(40);
        File.AppendAllText(PathOf(TokensFile), token + "\t" + account + "\n");
        return token;
      }
    }

    /// <summary>
    /// The video categories: id and name.
    /// </summary>
    public static IList<KeyValuePair<string, string>> ListCategories(string apiKey, string language)
    {
      return Categories.ToList();
    }

    /// <summary>
    /// Upload a video.
    /// </summary>
    /// <param name="privacyStatus">"private" or "public".</param>
    /// <param name="progress">Called with the bytes sent so far.</param>
    /// <returns>The video's id.</returns>
    /// <exception cref="UnauthorizedAccessException">The token was not issued here.</exception>
    /// <exception cref="OperationCanceledException">Cancelled; nothing is kept.</exception>
    public static string InsertVideo(string accessToken, string applicationName, string filePath, string title, string description,
      IList<string> tags, string categoryId, string privacyStatus, Action<long> progress, CancellationToken cancel)
    {
      string account = AccountOf(accessToken);
      if (account == null)
        throw new UnauthorizedAccessException("The access token is not valid.");
      if (!Categories.Any(c => c.Key == categoryId))
        throw new ArgumentException("Unknown video category: " + categoryId + ".", "categoryId");
      if (privacyStatus != "private" && privacyStatus != "public")
        throw new ArgumentException("Unknown privacy status: " + privacyStatus + ".", "privacyStatus");

      string id = NewId(11);
      string copy = PathOf(id + Path.GetExtension(filePath));
      try
      {
        using (FileStream source = File.OpenRead(filePath))
        using (FileStream target = File.Create(copy))
        {
          byte[] buffer = new byte[ChunkSize];
          long sent = 0;
          int read;
          while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
          {
            cancel.ThrowIfCancellationRequested();
            target.Write(buffer, 0, read);
            sent += read;
            progress(sent);
          }
        }
        cancel.ThrowIfCancellationRequested();
      }
      catch (Exception)
      {
        File.Delete(copy);
        throw;
      }

      new XElement("video",
        new XAttribute("id", id),
        new XElement("account", account),
        new XElement("application", applicationName ?? ""),
        new XElement("file", Path.GetFileName(filePath)),
        new XElement("title", title ?? ""),
        new XElement("description", description ?? ""),
        new XElement("tags", tags.Select(t => new XElement("tag", t))),
        new XElement("category", categoryId),
        new XElement("privacy", privacyStatus)).Save(PathOf(id + ".xml"));
      return id;
    }

    private static KeyValuePair<string, string> Category(string id, string name)
    {
      return new KeyValuePair<string, string>(id, name);
    }

    private static string AccountOf(string accessToken)
    {
      string tokens = PathOf(TokensFile);
      if (string.IsNullOrEmpty(accessToken) || !File.Exists(tokens))
        return null;
      lock (sync)
      {
        foreach (string line in File.ReadLines(tokens))
        {
          int tab = line.IndexOf('\t');
          if (tab > 0 && line.Substring(0, tab) == accessToken)
            return line.Substring(tab + 1);
        }
      }
      return null;
    }

    private static string PathOf(string name)
    {
      string folder = StandInFolder.PathOf(FolderName);
      Directory.CreateDirectory(folder);
      return Path.Combine(folder, name);
    }

    /// <summary>
    /// A random id of letters, digits, '-' and '_'.
    /// </summary>
    private static string NewId(int length)
    {
      string id = "";
      while (id.Length < length)
        id += Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
      return id.Substring(0, length);
    }
  }
}
