// Stand-in for Microsoft's Windows API Code Pack (Microsoft.WindowsAPICodePack), which is not served here:
// the execution states of the system's power management (the values of Windows' ES_ flags).
namespace Microsoft.WindowsAPICodePack.ApplicationServices
{
  using System;

  /// <summary>
  /// What the system is to keep awake.
  /// </summary>
  [Flags]
  public enum ExecutionStates
  {
    None = 0,
    SystemRequired = 0x1,
    DisplayRequired = 0x2,
    AwayModeRequired = 0x40,
    Continuous = unchecked((int)0x80000000)
  }
}
