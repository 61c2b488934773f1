namespace Obvoto.BaseClasses.Streaming.YouTubeStreaming
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Threading;
  using StandIns;

  /// <summary>
  /// The application's access to YouTube: signs accounts in (OAuth 2.0 with the application's client id
  /// and secret) and uploads videos. Its calls block; run them off the UI thread.
  /// </summary>
  public class YouTubeStreamingManager
  {
    private readonly string clientId;
    private readonly string clientSecret;

    public YouTubeStreamingManager(string clientId, string clientSecret)
    {
      this.clientId = clientId;
      this.clientSecret = clientSecret;
    }

    /// <summary>
    /// Pattern that finds the authorization code in the address the sign-in page returns to: its first
    /// group is the code.
    /// </summary>
    public string AuthCodeRegEx { get; set; }

    /// <summary>
    /// Whether live broadcasts get a monitor stream (the broadcaster's preview); uploads do not use it.
    /// </summary>
    public bool UseMonitorStream { get; set; }

    /// <summary>
    /// Sign an account in.
    /// </summary>
    /// <returns>The account's access token.</returns>
    /// <exception cref="InvalidOperationException">The sign-in's reply holds no code that AuthCodeRegEx finds.</exception>
    public string SignIn(string account)
    {
      string address = YouTubeService.SignIn(clientId, account);
      Match match = Regex.Match(address, AuthCodeRegEx ?? "");
      if (!match.Success || match.Groups.Count < 2 || match.Groups[1].Value.Length == 0)
        throw new InvalidOperationException("The sign-in's reply holds no authorization code.");
      return YouTubeService.ExchangeCode(clientId, clientSecret, Uri.UnescapeDataString(match.Groups[1].Value));
    }

    /// <summary>
    /// The video categories: id and name.
    /// </summary>
    /// <param name="developerKey">The application's key for requests without an account.</param>
    /// <param name="language">Language of the names.</param>
    public IList<KeyValuePair<string, string>> GetCategories(string developerKey, string language)
    {
      return YouTubeService.ListCategories(developerKey, language);
    }

    /// <summary>
    /// Upload a video.
    /// </summary>
    /// <param name="accessToken">The signed-in account's token.</param>
    /// <param name="applicationName">Name of the application, sent with the request.</param>
    /// <param name="tags">Tags separated by commas.</param>
    /// <param name="progress">Called with the percentage sent, from the uploading thread.</param>
    /// <returns>The video's id.</returns>
    /// <exception cref="OperationCanceledException">Cancelled.</exception>
    public string Upload(string accessToken, string applicationName, string filePath, string title, string description,
      string tags, string categoryId, bool privateFlag, Action<int> progress, CancellationToken cancel)
    {
      long length = new FileInfo(filePath).Length;
      return YouTubeService.InsertVideo(accessToken, applicationName, filePath, title, description, SplitTags(tags), categoryId,
        privateFlag ? "private" : "public",
        sent => progress((length == 0) ? 100 : (int)(sent * 100 / length)), cancel);
    }

    /// <summary>
    /// The tags of a comma-separated list, trimmed, without empty ones.
    /// </summary>
    public static List<string> SplitTags(string tags)
    {
      return (tags ?? "").Split(',', '\r', '\n').Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
    }
  }
}
