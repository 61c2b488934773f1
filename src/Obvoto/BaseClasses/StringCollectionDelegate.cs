namespace Obvoto.BaseClasses
{
  using System.Collections.Specialized;

  /// <summary>
  /// A list of strings.
  /// </summary>
  public delegate void StringCollectionDelegate(StringCollection strings);
}
