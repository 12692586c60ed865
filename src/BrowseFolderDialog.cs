/*
 * Declares the COM memory-allocator interface import and two event-argument types, each with its
 * handler delegate, for reporting a newly selected folder path and text that failed validation.
 * Each argument class stores the value passed to its constructor and exposes it through a
 * read-only property, so a handler cannot change what later handlers see.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Sage.UI.WindowsAPI
{
	# region IMalloc
	[ComImport,GuidAttribute("00000002-0000-0000-C000-000000000046"),
	 InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMalloc
	{
		/// <summary>
		/// PreserveSig makes each method return the native result directly, so a failure comes back
		/// as a value rather than as a thrown exception.
		/// </summary>
		[PreserveSig]
		IntPtr Alloc(IntPtr cb);
		[PreserveSig]
		IntPtr Realloc(IntPtr pv, IntPtr cb);
		[PreserveSig]
		void Free(IntPtr pv);
		[PreserveSig]
		IntPtr GetSize(IntPtr pv);
		[PreserveSig]
		int DidAlloc(IntPtr pv); 
		[PreserveSig]
		void HeapMinimize();
	}
	# endregion IMalloc

	public delegate void FolderSelChangedEventHandler(object sender , FolderSelChangedEventArgs e);

	/// <summary>
	/// Carries the path of the folder now selected.
	/// </summary>
	public class FolderSelChangedEventArgs : EventArgs
	{
		private string _path;

		public FolderSelChangedEventArgs(string path)
		{
			_path = path;
		}

		public string Path
		{
			get {return _path;}
		}
	}

	public delegate void ValidateFailedEventHandler(object sender , ValidateFailedEventArgs args);

	/// <summary>
	/// Carries the text that failed validation.
	/// </summary>
	public class ValidateFailedEventArgs : EventArgs
	{
		private string _text;

		public ValidateFailedEventArgs(string text)
		{
			_text = text;
		}

		public string Text
		{
			get {return _text;}
		}
	}

}
