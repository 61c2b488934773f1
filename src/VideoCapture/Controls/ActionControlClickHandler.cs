namespace VideoCapture.Controls
{
	/// <summary>
	/// What an ActionControl does when it is clicked.
	/// </summary>
	public delegate void ActionControlClickHandler();
}
