namespace Obvoto.BaseClasses.Localization
{
  using System.Windows.Forms;

  /// <summary>
  /// Localized texts of the application, taken from the LocalizationManager set with SetManager.
  /// </summary>
  public static class Loc
  {
    private static LocalizationManager manager = new LocalizationManager(false);

    public static void SetManager(LocalizationManager localizationManager)
    {
      manager = localizationManager;
    }

    public static void AddLanguage(string name, string table)
    {
      manager.AddLanguage(name, table);
    }

    /// <summary>
    /// Select the interface language.
    /// </summary>
    /// <returns>False for a language never added; the language in use stays.</returns>
    public static bool SetLanguage(string name)
    {
      return manager.SetLanguage(name);
    }

    public static string GetLanguage()
    {
      return manager.CurrentLanguage;
    }

    /// <summary>
    /// The text of a key in the current language; an unknown key comes back as itself.
    /// </summary>
    public static string GetString(string key)
    {
      return manager.Lookup(key) ?? key ?? "";
    }

    /// <summary>
    /// Replace each Text in the control and all controls below it that is a known key.
    /// </summary>
    public static void LocalizeControls(Control control)
    {
      string text = manager.Lookup(control.Text);
      if (text != null)
        control.Text = text;
      foreach (Control child in control.Controls)
        LocalizeControls(child);
    }
  }
}
