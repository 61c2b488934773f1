namespace Obvoto.BaseClasses
{
  /// <summary>
  /// A notification without data.
  /// </summary>
  public delegate void VoidDelegate();
}
