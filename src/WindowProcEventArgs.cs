using System.Windows.Forms;

namespace Sage.UI.WindowsAPI 
{
	/// <summary>
	/// Delegate for handlers that receive a window-procedure message.
	/// </summary>
	public delegate void WindowProcEventHandler(object sender , WindowProcEventArgs args);

	/// <summary>
	/// Same signature as WindowProcEventHandler, kept as its own type for cancellable handlers.
	/// </summary>
	public delegate void WindowProcCancelEventHandler(object sender , WindowProcEventArgs args);

}
