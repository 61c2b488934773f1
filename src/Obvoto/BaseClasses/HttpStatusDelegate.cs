namespace Obvoto.BaseClasses
{
  using System.Net;

  /// <summary>
  /// An HTTP status.
  /// </summary>
  public delegate void HttpStatusDelegate(HttpStatusCode status);
}
