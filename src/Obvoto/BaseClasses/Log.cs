namespace Obvoto.BaseClasses
{
  using System.Diagnostics;

  /// <summary>
  /// The trace log of the base library. It writes nothing itself: the application connects its events
  /// to its own trace functions, so base-library traces land in the application's trace log. Raising
  /// an event with no handler connected does nothing.
  /// </summary>
  public sealed class Log
  {
    private static readonly Log instance = new Log();

    /// <summary>
    /// Entering or leaving a method.
    /// </summary>
    public delegate void TraceInOutDelegate(string className, string methodName);

    /// <summary>
    /// One line of text at a trace level.
    /// </summary>
    public delegate void TraceLineDelegate(TraceLevel level, string text);

    private Log()
    {
    }

    /// <summary>
    /// The one log of the process.
    /// </summary>
    public static Log Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// A thread starts tracing.
    /// </summary>
    public event VoidDelegate OnTraceInit;

    /// <summary>
    /// A thread ends tracing.
    /// </summary>
    public event VoidDelegate OnTraceTerminate;

    public event TraceInOutDelegate OnTraceIn;

    public event TraceInOutDelegate OnTraceOut;

    public event TraceLineDelegate OnTraceLine;

    public void TraceInit()
    {
      VoidDelegate handler = OnTraceInit;
      if (handler != null)
        handler();
    }

    public void TraceTerminate()
    {
      VoidDelegate handler = OnTraceTerminate;
      if (handler != null)
        handler();
    }

    public void TraceIn(string className, string methodName)
    {
      TraceInOutDelegate handler = OnTraceIn;
      if (handler != null)
        handler(className, methodName);
    }

    public void TraceOut(string className, string methodName)
    {
      TraceInOutDelegate handler = OnTraceOut;
      if (handler != null)
        handler(className, methodName);
    }

    public void TraceLine(TraceLevel level, string text)
    {
      TraceLineDelegate handler = OnTraceLine;
      if (handler != null)
        handler(level, text);
    }
  }
}
