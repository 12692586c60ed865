/*
 * Declares user32.dll imports and GetWindow commands as plain static externs with no state of
 * their own; each call goes straight into the system with the window as a bare IntPtr that carries
 * no ownership. CharSet.Auto on every import marshals strings and StringBuilder buffers as UTF-16
 * and binds the W export of each text function on current Windows.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Sage.UI.WindowsAPI
{
	/// <summary>
	/// P/Invoke declarations of user32.dll called by Win32Window and Win32WinHelp.
	/// </summary>
	internal class USER32
	{
		/// <summary>
		/// Commands for GetWindow, as in Win32: the window below in Z order, the window above, and
		/// the enabled popup the window owns.
		/// </summary>
		public const int GW_HWNDNEXT		= 2;
		public const int GW_HWNDPREV		= 3;
		public const int GW_ENABLEDPOPUP	= 6;

		/// <summary>
		/// The callback runs once per descendant window, grandchildren included, and enumeration
		/// stops when it returns false; i reaches each call as its lParam.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool EnumChildWindows(IntPtr window, EnumWindowsProc callback, int i);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool EnumWindows(EnumWindowsProc callback, int i);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool EnumThreadWindows(int threadId, EnumWindowsProc callback, int i);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetDesktopWindow();
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool AllowSetForegroundWindow(int processId);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetForegroundWindow();
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetActiveWindow();
		/// <summary>
		/// EntryPoint binds this name to FindWindow; either string may be null to match any class
		/// or title, and zero comes back when nothing matches.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindowWin32(string className, string windowName);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindowEx(IntPtr parent, IntPtr childAfter, string className, string windowName);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetWindowPlacement(IntPtr window, out WINDOWPLACEMENT placement);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsChild(IntPtr parent, IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetCursorPos(out Point point);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr WindowFromPoint(Point point);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool BringWindowToTop(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetTopWindow(IntPtr window);
		/// <summary>
		/// SendMessage waits for the target window procedure and returns its result; the IntPtr
		/// overload carries handles or pointers in wparam and lparam.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr window, int message, int wparam, int lparam);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr window, int message, IntPtr wparam, IntPtr lparam);
		/// <summary>
		/// PostMessage only queues the message and returns nonzero on success, so its effect shows
		/// once the target thread pumps its queue.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int PostMessage(IntPtr window, int message, int wparam, int lparam);
		/// <summary>
		/// The client rectangle always has left and top 0, so right and bottom are the client width
		/// and height.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool GetClientRect(IntPtr window, ref Rect rect);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetParent(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetParent(IntPtr window, IntPtr newParent);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetLastActivePopup(IntPtr window);
		/// <summary>
		/// The length excludes the terminating null, so a GetWindowText buffer needs length + 1
		/// characters, as maxCount counts that null.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowTextLength(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowText(IntPtr window, StringBuilder text, int maxCount);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool SetWindowText(IntPtr window, string text);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetClassName(IntPtr window, StringBuilder className, int maxCount);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetDC(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int ReleaseDC(IntPtr window, IntPtr hdc);
		/// <summary>
		/// index selects the value, such as the style (-16) or the extended style (-20);
		/// SetWindowLong returns the previous value, or 0 on failure.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(IntPtr window, int index);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetWindowLong(IntPtr window, int index, int value);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsWindowEnabled(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsWindowVisible(IntPtr window);
		/// <summary>
		/// Returns true when the window was disabled before the call.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool EnableWindow(IntPtr window, bool enable);
		/// <summary>
		/// Returns the thread id and writes the process id through the second argument; the IntPtr
		/// overload lets a zero pointer skip the process id.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowThreadProcessId(IntPtr window, IntPtr processId);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowThreadProcessId(IntPtr window, ref int processId);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsIconic(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsZoomed(IntPtr window);
		/// <summary>
		/// Returns whether the window was visible before the call, not whether the command worked.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool ShowWindow(IntPtr window, int cmd);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SetFocus(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool UpdateWindow(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetWindowPos(IntPtr window, IntPtr insertAfter, int x, int y, int cx, int cy, uint flags);
		/// <summary>
		/// Steps through visible, enabled windows with WS_TABSTOP, starting after control, or at
		/// the start when control is zero, and wraps at either end.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetNextDlgTabItem(IntPtr dialog, IntPtr control, bool previous);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool IsWindow(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool MoveWindow(IntPtr window, int x, int y, int width, int height, bool repaint);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetForegroundWindow(IntPtr window);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SetActiveWindow(IntPtr window);
		/// <summary>
		/// Shares one input state between the two threads while attach is true; a later call with
		/// false separates them again.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool attach);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr GetWindow(IntPtr window, int cmd);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool WinHelp(IntPtr window, string helpFile, uint command, uint data);
	}
}
