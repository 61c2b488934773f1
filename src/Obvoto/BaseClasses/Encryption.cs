namespace Obvoto.BaseClasses
{
  /// <summary>
  /// Text the application keeps in encrypted form.
  /// </summary>
  public static class Encryption
  {
    /// <summary>
    /// Decodes nothing (owner's rule: the application's encrypted strings stay as they are): returns the
    /// text it is given.
    /// </summary>
    public static string DecryptString(string cipherText, string key)
    {
      return cipherText;
    }
  }
}
