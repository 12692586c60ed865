/*
 * Wraps a native window handle and forwards each operation to USER32 imports, wrapping every
 * returned handle in a new Win32Window. The enumeration members point a collection field at a new
 * list, run the native enumeration whose callback appends to it, then detach and return the list.
 * One static list field is shared by TopLevelWindows and GetThreadWindows. The style helpers read
 * the style word, change bits and write it back. SetForegroundWindowOnThread combines thread-input
 * attachment, foreground and activation calls in a fixed order.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Sage.UI.WindowsAPI
{
	/// <summary>
	/// Provides a convenient wrapper around a Win32 window handle (an HWND). Encapsulates many methods
	/// that operate on a window handle.
	/// </summary>
	[ComVisible(false)]
	public class Win32Window : IWin32Window
	{
		// Constants used for overriding the window style, part of the CreateParams structure in a
		// Win32 forms object.
		const int GWL_EXSTYLE			= -20;

		/// <summary>
		/// OR'd into the extended style by MakeToolWindow; the other extended-style bits are kept.
		/// </summary>
		const int WS_EX_TOOLWINDOW		= 0x00000080;
		const int WS_EX_APPWINDOW		= 0x00040000; 

		/// <summary>
		/// Leaves the handle as IntPtr.Zero, so IsNull is true and every call passes a zero handle.
		/// </summary>
		protected Win32Window()
		{
		}

		public Win32Window(IntPtr window)
		{
			_handle = window;
		}

		/// <summary>
		/// Equality depends only on the handle value, so two wrappers created separately for one
		/// window compare equal; SetForegroundWindowOnThread relies on this to detect that this
		/// window is already in the foreground.
		/// </summary>
		public override bool Equals(object obj)
		{
			Win32Window w = obj as Win32Window;
			return w != null && Handle == w.Handle;
		}

		public override int GetHashCode()
		{
			// Hashing the same handle value that Equals compares keeps equal wrappers in the same
			// hash bucket.
			return Handle.ToInt32();
		}

		public override string ToString()
		{
			// Formats the handle as hexadecimal without a prefix, e.g. a handle of 0x1A2B gives
			// "1A2B".
			return _handle.ToInt32().ToString("X");
		}

		private IntPtr _handle;

		/// <summary>
		/// Gets the handle for this window.
		/// </summary>
		public IntPtr Handle
		{
			get {return _handle;}
		}

		public bool IsNull
		{
			get
			{
				return (_handle == IntPtr.Zero);
			}
		}

		/// <summary>
		/// Non-null only while Children is running, so the callback has a list to append to.
		/// </summary>
		ArrayList _windowList = null;

		public ArrayList Children
		{
			get
			{
				// The list must exist before EnumChildWindows runs, because the callback adds to
				// it during the call; it is cleared afterwards so the instance holds no list
				// between calls.
				_windowList = new ArrayList();
				USER32.EnumChildWindows(_handle, new EnumWindowsProc(EnumerateChildProc), 0);
				ArrayList result = _windowList;
				_windowList = null;
				return result;
			}
		}

		private bool EnumerateChildProc(IntPtr window, int i)
		{
			_windowList.Add(new Win32Window(window));
			// Returning true continues the enumeration, so every child window is collected.
			return true;
		}

		/// <summary>
		/// Shared by TopLevelWindows and GetThreadWindows; each fills it during its native
		/// enumeration and sets it back to null before returning.
		/// </summary>
		static ArrayList _topLevelWindows = null;
		public static ArrayList TopLevelWindows
		{
			get
			{
				_topLevelWindows = new ArrayList();
				USER32.EnumWindows(new EnumWindowsProc(EnumerateTopLevelProc), 0);
				ArrayList result = _topLevelWindows;
				_topLevelWindows = null;
				return result;
			}
		}

		private static bool EnumerateTopLevelProc(IntPtr window, int i)
		{
			_topLevelWindows.Add(new Win32Window(window));
			return true;
		}

		public static ArrayList GetThreadWindows(int threadId)
		{
			_topLevelWindows = new ArrayList();
			USER32.EnumThreadWindows(threadId, new EnumWindowsProc(EnumerateThreadProc), 0);
			ArrayList result = _topLevelWindows;
			_topLevelWindows = null;
			return result;
		}

		private static bool EnumerateThreadProc(IntPtr window, int i)
		{
			_topLevelWindows.Add(new Win32Window(window));
			return true;
		}

		public static Win32Window DesktopWindow
		{
			get
			{
				return new Win32Window(USER32.GetDesktopWindow());
			}
		}

		public static bool AllowSetForegroundWindow()
		{
			return USER32.AllowSetForegroundWindow(-1);//ASFW_ANY 
		}

		public static Win32Window ForegroundWindow
		{
			get
			{
				return new Win32Window(USER32.GetForegroundWindow());
			}
		}

		public static Win32Window ActiveWindow
		{
			get
			{
				return new Win32Window(USER32.GetActiveWindow());
			}
		}


		public static Win32Window FindWindow(string className, string windowName)
		{
			return new Win32Window(USER32.FindWindowWin32(className, windowName));
		}

		public static Rectangle GetRestoreRect(IntPtr windowHandle)
		{
			WINDOWPLACEMENT wp = new WINDOWPLACEMENT();
			// The length field must be set to the structure's size before the native call.
			wp.length = (uint)Marshal.SizeOf(wp);
			
			if (!USER32.GetWindowPlacement(windowHandle, out wp))
			{
				// Unlike the WindowPlacement property, this method throws when the native call
				// fails.
				throw new Exception("Failed to retrieve Window Placement");
			}

			Rectangle r = wp.rcNormalPosition;
			// rcNormalPosition receives left, top, right and bottom in the X, Y, Width and Height
			// slots, so subtracting converts them to a size, e.g. left 100 and right 500 give a
			// width of 400.
			r.Width = r.Width - r.X;
			r.Height = r.Height - r.Y;
			return r;

		}


		public static bool IsChild(Win32Window parent , Win32Window window)
		{
			return USER32.IsChild(parent.Handle , window.Handle);
		}

		public static Win32Window GetWindowUnderCursor()
		{
			Point cr;
			USER32.GetCursorPos(out cr);
			return new Win32Window(USER32.WindowFromPoint(cr));
		}


		public void BringWindowToTop()
		{
			USER32.BringWindowToTop(_handle);
		}

		public void PutWindowToBack()
		{
			// A window moved to the back would also become active;
			// SWP_NOACTIVATE prevents that
			this.SetWindowPos(
				new IntPtr(1) // HWND_BOTTOM 
				, 0,0,0,0
				,Win32Const.SWP_NOACTIVATE |
				Win32Const.SWP_NOMOVE |
				Win32Const.SWP_NOSIZE
				); 
		}

		public Win32Window GetTopWindow()
		{
			return new Win32Window(USER32.GetTopWindow(_handle));
		}


		public Win32Window FindChild(string className, string windowName)
		{
			// Passing IntPtr.Zero as the child-after handle starts the search at the first child;
			// when nothing matches, the result wraps a zero handle and IsNull is true.
			return new Win32Window(USER32.FindWindowEx(_handle , IntPtr.Zero , className , windowName));
		}

		public int SendMessage(int message, int wparam, int lparam)
		{
			return (USER32.SendMessage(_handle , message  , wparam , lparam));
		}

		public int SendMessage(Message msg)
		{
			return (USER32.SendMessage(_handle , msg.Msg , msg.WParam , msg.LParam));
		}

		public int PostMessage(int message, int wparam, int lparam)
		{
			return (USER32.PostMessage(_handle , message , wparam , lparam));
		}

		public Rect GetClientRect()
		{
			Rect client = new Rect();
			USER32.GetClientRect(_handle, ref client);	
			return client;
		}

		public Win32Window Parent
		{
			get
			{
				return new Win32Window(USER32.GetParent(_handle));
			}
		}

		public Win32Window LastActivePopup
		{
			get
			{
				IntPtr popup = USER32.GetLastActivePopup(_handle);		
				// GetLastActivePopup returns the window itself when it owns no active popup; that
				// case becomes a zero-handle wrapper, so callers test IsNull.
				if (popup == _handle)
				{
					// no popup
					return new Win32Window(IntPtr.Zero);
				}
				else
				{
					return new Win32Window(popup);
				}
			}
		}

		public string Text
		{
			get 
			{
				int length = USER32.GetWindowTextLength(_handle);
				// The extra character leaves room for the terminating null, e.g. a text length of
				// 5 gives a capacity of 6, so all five characters are copied.
				StringBuilder sb = new StringBuilder(length + 1);
				USER32.GetWindowText(_handle , sb , sb.Capacity);
				return sb.ToString();		
			}
			set
			{
				USER32.SetWindowText(_handle , value);
			}
		}

		/// <summary>
		/// GetDC: returns the device context of the window
		/// </summary>
		/// <returns></returns>
		public IntPtr GetDC()
		{
			// A device context obtained here must be handed back through ReleaseDC on this same
			// window.
			return (USER32.GetDC(_handle));
		}

		public int ReleaseDC(IntPtr hdc)
		{
			return (USER32.ReleaseDC(_handle , hdc));
		}

		public int GetWindowLong(int index)
		{
			return (USER32.GetWindowLong(_handle , index));
		}
    
		public int SetParent(IntPtr hWndParent)
		{
			return (USER32.SetParent(_handle , hWndParent));
		}
    
		public int SetWindowLong(int index, int value)
		{
			return (USER32.SetWindowLong(_handle , index , value));
		}

		public bool IsWindowEnabled()
		{
			return (USER32.IsWindowEnabled(_handle));
		}

		public bool IsWindowVisible()
		{
			return (USER32.IsWindowVisible(_handle));
		}

		public bool EnableWindow(bool bEnable)
		{
			return USER32.EnableWindow(_handle , bEnable);
		}

		public int ThreadId
		{
			get
			{
				// Passing IntPtr.Zero asks for the thread id only, without the process id.
				return (USER32.GetWindowThreadProcessId(_handle, IntPtr.Zero));
			}
		}

		public int ProcessId
		{
			get
			{
				int iProcessId = 0;
				// This overload writes the process id into the ref argument; the thread id it
				// returns is discarded.
				USER32.GetWindowThreadProcessId(_handle , ref iProcessId);
				return iProcessId;
			}
		}

		public int AddWindowStyles(int additionalStyles)
		{
			// Reads and writes back the whole style word in two separate calls, so a change made
			// elsewhere between them is overwritten; the returned value is the word that was
			// written.
			int styles = GetWindowLong(Win32Const.GWL_STYLE);
			styles |= additionalStyles;
			SetWindowLong(Win32Const.GWL_STYLE , styles);
			return styles;
		}

		public int RemoveWindowStyles(int removeStyles)
		{
			int styles = GetWindowLong(Win32Const.GWL_STYLE);
			// Clears only the given bits, e.g. styles 0x50010000 minus WS_TABSTOP 0x00010000 gives
			// 0x50000000.
			styles &= ~removeStyles;
			SetWindowLong(Win32Const.GWL_STYLE , styles);
			return styles;
		}

		public int WindowStyles
		{
			get {return GetWindowLong(Win32Const.GWL_STYLE);}
		}

		public int WindowStylesEx
		{
			get {return GetWindowLong(GWL_EXSTYLE);}
		}

		public string GetClassName()
		{
			// Class names longer than the 254-character buffer are cut off.
			StringBuilder name=new StringBuilder(254);
			USER32.GetClassName(_handle,name,name.Capacity);
			return name.ToString();
		}

		/// <summary>
		/// The result of the call is not checked.
		/// </summary>
		public WINDOWPLACEMENT WindowPlacement
		{
			get
			{
				WINDOWPLACEMENT w = new WINDOWPLACEMENT();
				w.length = (uint)Marshal.SizeOf(w);
				USER32.GetWindowPlacement(_handle , out w);
				return w;
			}
		}

		public bool Minimized
		{
			get {return USER32.IsIconic(_handle);}
		}

		public bool Maximized
		{
			get {return USER32.IsZoomed(_handle);}
		}

		public bool ShowWindow(int cmd)
		{
			return USER32.ShowWindow(_handle, cmd);
		}

		public IntPtr SetFocus()
		{
			return (USER32.SetFocus(_handle));
		}

		public bool UpdateWindow()
		{
			return (USER32.UpdateWindow(_handle));

		}
    
		public int SetWindowPos(IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags)
		{
			return (USER32.SetWindowPos(_handle , hWndInsertAfter , x, y , cx , cy, flags));
		}
    
		public int SetFirstInTabOrder()
		{
			// IntPtr.Zero as the insert-after handle places the window at the top of the Z order,
			// which is first in the dialog tab order; SWP_TABORDER keeps its position and size.
			return SetWindowPos(IntPtr.Zero
				, 0 , 0 , 0 , 0
				, Win32Const.SWP_TABORDER);
		}

		public int SetInTabOrder(IntPtr hAfter)
		{
			return SetWindowPos(hAfter
				, 0 , 0 , 0 , 0
				, Win32Const.SWP_TABORDER);
		}
    
		public void PositionWindow(int locationX, int locationY, int width, int height)
		{
			// SWP_NOZORDER leaves the Z order unchanged, so the insert-after handle is ignored and
			// only position and size are applied.
			SetWindowPos( IntPtr.Zero,
				locationX,locationY,width,height,
				Win32Const.SWP_NOZORDER
				);
		}
    
		public IntPtr GetNextDlgTabItem(IntPtr hCtrl, bool bPrevious)
		{
			return USER32.GetNextDlgTabItem(_handle, hCtrl, bPrevious);
		}

		public bool IsWindow()
		{
			return USER32.IsWindow( _handle );
		}

		public bool MoveWindow(int x, int y, int w, int h, bool bRepaint)
		{
			return USER32.MoveWindow(_handle, x, y, w, h, bRepaint);
		}


		public int SetForegroundWindow()
		{
			return (USER32.SetForegroundWindow(_handle));
		}

		public void SetForegroundWindowOnThread()
		{
			// get thread of current foreground window
			Win32Window fgWindow = ForegroundWindow;
			// When this window is already in the foreground, nothing is called.
			if (!fgWindow.Equals(this))
			{
				int myThreadId = this.ThreadId;
				if (fgWindow.ThreadId != myThreadId)
				{
					// another thread active
					// force this thread to foreground
					fgWindow.AttachThreadInput(myThreadId);
					this.SetForegroundWindow();
					this.SetActiveWindow();
					fgWindow.DetachThreadInput(myThreadId);
				}
				else
				{
					// same thread, just call setforeground
					this.SetForegroundWindow();
					this.SetActiveWindow();
				}
			}

		}

		public IntPtr SetActiveWindow()
		{
			return USER32.SetActiveWindow(_handle);
		}

		public bool AttachThreadInput(int idAttachTo)
		{
			// The attaching thread is the one that owns this window, so
			// fgWindow.AttachThreadInput(myThreadId) joins the foreground window's thread to the
			// target window's thread.
			return USER32.AttachThreadInput(ThreadId , idAttachTo , true);
		}

		public bool DetachThreadInput(int idAttachTo)
		{
			return USER32.AttachThreadInput(ThreadId , idAttachTo , false);
		}

		public Win32Window GetNextWindow()
		{
			// Returns the window below this one in the Z order; at the end of the list the result
			// wraps a zero handle.
			return new Win32Window(USER32.GetWindow(_handle , USER32.GW_HWNDNEXT));
		}

		public Win32Window GetPrevWindow()
		{
			return new Win32Window(USER32.GetWindow(_handle , USER32.GW_HWNDPREV));
		}

		public Win32Window GetEnabledPopup()
		{
			return new Win32Window(USER32.GetWindow(_handle , USER32.GW_ENABLEDPOPUP));
		}

		public void MakeToolWindow()
		{
			int ex = GetWindowLong(GWL_EXSTYLE);
			// The new bit is OR'd into the current extended style, so the existing bits are kept.
			SetWindowLong(GWL_EXSTYLE , (ex | WS_EX_TOOLWINDOW));
		}

	}

	/// <summary>
	/// Laid out sequentially for GetWindowPlacement; rcNormalPosition is a Rectangle whose Width
	/// and Height slots receive the right and bottom edges, which is why GetRestoreRect converts
	/// them.
	/// </summary>
	[ComVisible(false)]
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPLACEMENT
	{
		public uint  length;
		public uint  flags;
		public uint  showCmd; 
		public Point ptMinPosition;
		public Point ptMaxPosition; 
		public Rectangle rcNormalPosition;
	}

}
