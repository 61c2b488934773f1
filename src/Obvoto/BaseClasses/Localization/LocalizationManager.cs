namespace Obvoto.BaseClasses.Localization
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;

  /// <summary>
  /// Holds the string tables of the interface languages and the language in use.
  /// A table is text with one "key=value" per line; "\n" in a value stands for a line break and
  /// lines starting with '#' are comments.
  /// </summary>
  public class LocalizationManager
  {
    /// <summary>
    /// Language used for keys the current language lacks.
    /// </summary>
    public const string FallbackLanguage = "English";

    private readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
    private readonly bool useSystemLanguage;
    private string currentLanguage = FallbackLanguage;

    /// <summary>
    /// Create a manager.
    /// </summary>
    /// <param name="useSystemLanguage">Select the language of the system's interface culture when it is added.</param>
    public LocalizationManager(bool useSystemLanguage)
    {
      this.useSystemLanguage = useSystemLanguage;
    }

    public string CurrentLanguage
    {
      get { return currentLanguage; }
    }

    public void AddLanguage(string name, string table)
    {
      Dictionary<string, string> strings = new Dictionary<string, string>();
      foreach (string rawLine in (table ?? "").Split('\n'))
      {
        string line = rawLine.TrimEnd('\r');
        int separator = line.IndexOf('=');
        if (line.StartsWith("#") || separator <= 0)
          continue;
        strings[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
      }
      languages[name] = strings;
      if (useSystemLanguage && name.StartsWith(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], StringComparison.OrdinalIgnoreCase))
        currentLanguage = name;
    }

    public bool SetLanguage(string name)
    {
      if (name == null || !languages.ContainsKey(name))
        return false;
      currentLanguage = name;
      return true;
    }

    /// <summary>
    /// Look a key up in the current language, then in English.
    /// </summary>
    /// <returns>The text, or null for an unknown key.</returns>
    public string Lookup(string key)
    {
      Dictionary<string, string> strings;
      string text;
      if (key == null)
        return null;
      if (languages.TryGetValue(currentLanguage, out strings) && strings.TryGetValue(key, out text))
        return text;
      if (languages.TryGetValue(FallbackLanguage, out strings) && strings.TryGetValue(key, out text))
        return text;
      return null;
    }
  }
}
