namespace Obvoto.BaseClasses
{
  using System;
  using System.Net;

  /// <summary>
  /// A WebClient whose requests give up after TimeOut.
  /// </summary>
  public class WebClientTimeOut : WebClient
  {
    public WebClientTimeOut()
    {
      TimeOut = 100 * 1000;
    }

    /// <summary>
    /// Time in ms each request may take to connect and to answer, and each read of the answer.
    /// </summary>
    public int TimeOut { get; set; }

    protected override WebRequest GetWebRequest(Uri address)
    {
      WebRequest request = base.GetWebRequest(address);
      request.Timeout = TimeOut;
      HttpWebRequest httpRequest = request as HttpWebRequest;
      if (httpRequest != null)
        httpRequest.ReadWriteTimeout = TimeOut;
      return request;
    }
  }
}
