using System;
using System.Windows.Forms;

namespace Sage.UI.WindowsAPI
{
	/*************************************
	Win32 WINHELP API Class 
	**************************************/
	# region Win32 WINHELP API

	/// <summary>
	/// Win32 WINHELP API.
	/// </summary>
	public class Win32WinHelp 
	{
		public static readonly uint HELP_CONTEXT      = 0x0001;
		public static readonly uint HELP_INDEX		  = 0x0003;
		/// <summary>
		/// Shares the value 3 with HELP_INDEX.
		/// </summary>
		public static readonly uint HELP_CONTENTS	  = 0x0003;
		public static readonly uint HELP_CONTEXTPOPUP = 0x0008;


		/// <summary>
		/// CONVERT TWO SHORTS TO A 32 BIT UINT 
		/// 
		/// </summary>
		/// <param name="a">The low word.</param>
		/// <param name="b">The high word.</param>
		/// <returns></returns>
		private static uint MAKELONG(ushort a, ushort b) 
			{ return a | ((uint)b << 16); }

		/// <summary>
		/// Shows the help.
		/// </summary>
		/// <param name="parent_hwnd">The parent_hwnd.</param>
		/// <param name="hlpFilePath">The HLP file path.</param>
		/// <param name="command">The command.</param>
		/// <param name="topicId">The topic id.</param>
		public static void ShowHelp(IntPtr parent_hwnd, string hlpFilePath, uint command, uint topicId)
		{
			// A null parent window means no help is shown.
			if (parent_hwnd != IntPtr.Zero)
			{
				USER32.WinHelp(parent_hwnd, 
					hlpFilePath,     
					command,
					topicId);
			}
		}

		/// <summary>
		/// Shows the help.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="hlpFilePath">The HLP file path.</param>
		/// <param name="command">The command.</param>
		/// <param name="topicId">The topic id.</param>
		public static void ShowHelp(Form form, string hlpFilePath, uint command, uint topicId)
		{
			ShowHelp(form.Handle, hlpFilePath, command, topicId);
		}

		public static void ShowHelp(Form form, string hlpFilePath, uint command, ushort majorHelpID, ushort minorHelpID)
		{
			ShowHelp(form.Handle, hlpFilePath, command, majorHelpID, minorHelpID);
		}
		public static void ShowHelp(IntPtr parent_hwnd, string hlpFilePath, uint command, ushort majorHelpID, ushort minorHelpID)
		{
			if (parent_hwnd != IntPtr.Zero)
			{
				// In test mode a message box shows the combined help ID first, and the help is
				// still opened after it.
				if (InTestMode())
				{
				
					string msg=string.Format("Help ID = {0}\r\rMajor Help ID = {1}\rMinor Help ID  {2}\r\rHelp file = {3}",
						MAKELONG(minorHelpID,majorHelpID),
						majorHelpID,
						minorHelpID,
						hlpFilePath);
				    
					MessageBox.Show(msg);
				}
				
                USER32.WinHelp(parent_hwnd, 
					hlpFilePath,     
					command,
					MAKELONG(minorHelpID,majorHelpID));
			}
		}

		/// <summary>
		/// 0 means not checked yet, 1 means test mode and -1 means not test mode; the command line
		/// is read only once.
		/// </summary>
		private static int m_inTestMode=0;
		private static bool InTestMode()
		{
			if (m_inTestMode==0) // not yet determined
			{
				m_inTestMode=-1;
				string[] cmdLine=System.Environment.GetCommandLineArgs();
				if (cmdLine!=null)
				{
					foreach (string s in cmdLine)
					{
						// The comparison ignores case, so "TEST" also turns on test mode.
						if (string.Compare(s,"test",true)==0)
						{
							m_inTestMode=1;
							break;
						}
					}
				}
			}
			return (m_inTestMode==1);
		}


	}

	#endregion Win32 WINHELP API
}
