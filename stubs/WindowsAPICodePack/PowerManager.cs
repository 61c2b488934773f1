// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the system's power management. Windows keeps the system and display awake for a thread that sets its
// execution state; there is nothing to call for that here, so the manager keeps the state it was given.
namespace Microsoft.WindowsAPICodePack.ApplicationServices
{
  /// <summary>
  /// Power management of the system.
  /// </summary>
  public static class PowerManager
  {
    /// <summary>
    /// The state last set with Continuous (it stays in force until changed).
    /// </summary>
    public static ExecutionStates ExecutionState { get; private set; }

    /// <summary>
    /// Tell the system what the application needs kept awake. With Continuous the state stays until it
    /// is set again; without, it is a single request that leaves the lasting state as it was.
    /// </summary>
    public static void SetThreadExecutionState(ExecutionStates executionStateOptions)
    {
      if ((executionStateOptions & ExecutionStates.Continuous) != 0)
        ExecutionState = executionStateOptions;
    }
  }
}
