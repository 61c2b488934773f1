namespace Obvoto.BaseClasses
{
  /// <summary>
  /// An integer result.
  /// </summary>
  public delegate void IntDelegate(int value);
}
