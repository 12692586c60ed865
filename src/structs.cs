/*
 * Gathers the Win32 constants, flags and structures used by the window wrappers: message, style,
 * show and positioning values, browse options, and layouts passed to native calls. The sequential
 * layouts hand fields to native code in declaration order.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Sage.UI.WindowsAPI
{
	[ComVisible(false)]
	public class Win32Const
	{
		public static readonly int SW_HIDE = 0;
		public static readonly int SW_SHOW = 5;
		public static readonly int SW_RESTORE = 9;

		public static readonly int GWL_STYLE	= -16;
		public static readonly int GWL_EXSTYLE	= -20;

		public static readonly int WS_CHILDWINDOW = 0x40000000;
		/// <summary>
		/// 0x80000000 is outside the int range, so unchecked keeps the same bit pattern as a
		/// negative int.
		/// </summary>
		public static readonly int WS_POPUP = unchecked((int)0x80000000);
		public static readonly int WS_TABSTOP = 0x00010000;

		public static readonly int WM_APP = 0x8000;

		public static readonly int WM_DESTROY = 2;
		public static readonly int WM_SIZE = 5;
		public static readonly int WM_KILLFOCUS = 8;
		public static readonly int WM_CLOSE = 16;
		public static readonly int WM_COMMAND = 273;
		public static readonly int WM_KEYDOWN = 256;
		public static readonly int WM_MOUSEACTIVATE = 33;
		public static readonly int WM_NEXTDLGCTL = 0x0028;		
		
		public static readonly int VK_TAB = 0x09;  
		public static readonly int WS_EX_CONTROLPARENT = 0x00010000;
		public static readonly int DS_CONTROL = 0x0400;
		/// <summary>
		/// Application-defined messages start at WM_APP, e.g. TSWIN_WM_VERIFY is 0x8000 + 500 =
		/// 33268.
		/// </summary>
		public static readonly int TSWIN_WM_VERIFY = WM_APP + 500;
		public static readonly int TSWIN_WM_CHILDKILLFOCUS = WM_APP + 501;
		public static readonly int TSWIN_WM_REGISTERSUPERTARGET = WM_APP + 502;

		public static readonly uint SWP_NOSIZE		= 1;
		public static readonly uint SWP_NOMOVE		= 2;
		public static readonly uint SWP_NOZORDER		= 4;
		public static readonly uint SWP_NOREDRAW		= 8;
		public static readonly uint SWP_NOACTIVATE		= 16;
		public static readonly uint SWP_SHOWWINDOW	= 64;
		/// <summary>
		/// Evaluates to 2 | 1 | 64 = 67: keep position and size and show the window, while the
		/// insert-after handle sets the order; SetFirstInTabOrder and SetInTabOrder use it.
		/// </summary>
		public static readonly uint SWP_TABORDER		= SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW;

		// Window notifications (Sent in wParam from WM_COMMAND)
		public static readonly int CBN_SELCHANGE		= 1;
		public static readonly int EN_KILLFOCUS		= 0x0200;
		public static readonly int EN_CHANGE			= 0x0300;

	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal struct SHFILEINFO
	{
		public IntPtr hIcon;
		public int iIcon;
		public int dwAttributes;		
		/// <summary>
		/// ByValTStr embeds fixed-length buffers of 260 and 80 characters inside the structure, so
		/// longer text is cut off.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
	}

	/// <summary>
	/// Each member is a single bit, so values combine with bitwise OR, e.g. EditBox | Validate =
	/// 0x30.
	/// </summary>
	[Flags]
	public enum BrowseFlags
	{
		ReturnOnlyFSDirs = 0x1,
		DontGoBelowDomain = 0x2,
		ShowStatusText = 0x4,
		ReturnFSancestors = 0x8,
		EditBox = 0x10,
		Validate = 0x20,
		NewDialogStyle = 0x40,
		BrowseIncludeURLs = 0x80,
		AddUsageHint = 0x100,
		NoNewFolderButton = 0x200,
		BrowseForComputer = 0x1000,
		BrowseForPrinter = 0x2000,
		IncludeFiles = 0x4000,
		ShowShareable = 0x8000,
	}


	/*************************************
	Structs
	**************************************/
	# region structs

	internal delegate int BrowseCallBackProc (IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);
	internal struct BrowseInfo
	{
		public IntPtr	hwndOwner;
		public IntPtr	pidlRoot;
		[MarshalAs(UnmanagedType.LPTStr)] public string displayname ;
		[MarshalAs(UnmanagedType.LPTStr)] public string title;
		public int		flags;
		/// <summary>
		/// Marshalled as a native function pointer, so the delegate must stay referenced for as
		/// long as native code may still call it.
		/// </summary>
		[MarshalAs(UnmanagedType.FunctionPtr)]public BrowseCallBackProc	callback ;
		public IntPtr	lparam;
		public int		iImage;
	}

	[ComVisible(false)]
	[StructLayout(LayoutKind.Sequential)]
	public struct Rect
	{
		/// <summary>
		/// Four ints in left, top, right, bottom order, filled in place by the native GetClientRect
		/// call in Win32Window.GetClientRect.
		/// </summary>
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
	# endregion structs

	/// <summary>
	/// Callback for the window-enumeration calls; returning true continues the enumeration, and i
	/// receives the value passed as the call's last argument, which is 0 in Win32Window.
	/// </summary>
	internal delegate bool EnumWindowsProc(IntPtr window , int i);
}
