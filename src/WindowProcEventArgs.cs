/*
 * Defines two handler delegates that share one event-argument type. It carries a window message
 * fixed at construction, plus a Cancel flag that starts false and that any handler may set.
 */
using System;
using System.Windows.Forms;

namespace Sage.UI.WindowsAPI 
{
	public delegate void WindowProcEventHandler(object sender , WindowProcEventArgs args);

	public delegate void WindowProcCancelEventHandler(object sender , WindowProcEventArgs args);

	/// <summary>
	/// Carries the window-procedure message; a cancellable handler sets Cancel.
	/// </summary>
	public class WindowProcEventArgs : EventArgs
	{
		private Message _message;
		private bool _cancel;

		public WindowProcEventArgs(Message message)
		{
			_message = message;
		}

		public Message Message
		{
			get {return _message;}
		}

		public bool Cancel
		{
			get {return _cancel;}
			set {_cancel = value;}
		}
	}

}
