namespace VideoCapture
{
	/// <summary>
	/// Trace texts and names of other programs used by the finish page.
	/// </summary>
	public static class Constants
	{
		public const string STRING_ERROR_NULL = "Error: the settings are not available.";
		/// <summary>Followed by the path.</summary>
		public const string STRING_ERROR_FILEDOESNTEXIST = "Error: file does not exist: ";
		/// <summary>Process name of Windows Media Player, without ".exe".</summary>
		public const string STRING_PROCESSNAME_MPLAYER = "wmplayer";
		public const string STRING_VISTA_MCE_NAME = "Windows Media Player";
		/// <summary>Class id of the Windows Media Player COM object.</summary>
		public const string WINDOWS_MEDIAPLAYER_CLASSID = "{6BF52A52-394A-11D3-B153-00C04F79FAA6}";
	}
}
