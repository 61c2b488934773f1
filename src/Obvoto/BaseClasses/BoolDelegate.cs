namespace Obvoto.BaseClasses
{
  /// <summary>
  /// A boolean result.
  /// </summary>
  public delegate void BoolDelegate(bool value);
}
