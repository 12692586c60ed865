/*
 * Shows a form with two buttons and a text box, finds its window by title, and makes each
 * Win32Window and Win32WinHelp call on it once, printing each result. Control handles are wrapped
 * by hand so results can be checked against the form's own controls. Main returns 1 when no window
 * has the title, else 0.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Sage.UI.WindowsAPI;

namespace Sage.UI.WindowsAPI.Example
{
	/// <summary>
	/// Shows a form, finds its window by title and does each job of Win32Window and Win32WinHelp
	/// on it once, printing a line for each.
	/// </summary>
	class Program
	{
		static int Main(string[] args)
		{
			// The form is always titled "Example", so any other first argument finds no window
			// unless some other window already has that title.
			string title = args.Length > 0 ? args[0] : "Example";
			Form form = new Form();
			form.Text = "Example";
			Control[] controls = {new Button(), new Button(), new TextBox()};
			controls[0].Name = "button1";
			controls[1].Name = "button2";
			controls[1].Left = 100;
			controls[2].Name = "textBox";
			controls[2].Top = 40;
			form.Controls.AddRange(controls);
			form.Show();
			// Pumping the queued creation messages lets the window exist under its title before
			// FindWindow searches.
			Application.DoEvents();

			Win32Window window = Win32Window.FindWindow(null, title);
			if (window.IsNull)
			{
				Console.WriteLine("No window is titled \"{0}\".", title);
				return 1;
			}
			Console.WriteLine("Text: {0}", window.Text);
			window.Text = "Example renamed";
			Console.WriteLine("Renamed: {0}", window.Text);

			Win32Window button = new Win32Window(controls[0].Handle);
			Console.WriteLine("Child windows: {0}, button1 among them: {1}", window.Children.Count, window.Children.Contains(button));
			Console.WriteLine("Process id: {0}, this process: {1}", window.ProcessId, Process.GetCurrentProcess().Id);

			window.MoveWindow(40, 50, 320, 240, true);
			Rect client = window.GetClientRect();
			// A client rectangle starts at 0,0, so its right and bottom are its width and height.
			Console.WriteLine("Restore rect: {0}, client rect: {1} x {2}", Win32Window.GetRestoreRect(window.Handle), client.right, client.bottom);

			button.ShowWindow(Win32Const.SW_HIDE);
			Console.WriteLine("button1 visible after SW_HIDE: {0}", button.IsWindowVisible());
			button.ShowWindow(Win32Const.SW_SHOW);
			Win32Window textBox = new Win32Window(controls[2].Handle);
			textBox.EnableWindow(false);
			Console.WriteLine("textBox enabled after EnableWindow(false): {0}", textBox.IsWindowEnabled());

			foreach (Control control in controls)
			{
				new Win32Window(control.Handle).Parent.AddWindowStyles(Win32Const.WS_TABSTOP);
			}
			string order = "";
			IntPtr item = IntPtr.Zero;
			foreach (Control step in controls)
			{
				// Each call starts from the handle the previous one returned, and from zero on the
				// first, so the loop walks forward one tab stop per control.
				item = new Win32Window(form.Handle).GetNextDlgTabItem(item, false);
				foreach (Control control in controls)
				{
					if (new Win32Window(control.Handle).Parent.Handle == item)
					{
						order += " " + control.Name;
					}
				}
			}
			Console.WriteLine("Tab order:{0}", order);

			window.SetForegroundWindowOnThread();
			Console.WriteLine("Foreground window is the form: {0}", Win32Window.ForegroundWindow.Equals(window));

			Win32WinHelp.ShowHelp(form, "example.hlp", Win32WinHelp.HELP_CONTEXT, 2, 7);

			bool closed = false;
			form.FormClosed += delegate { closed = true; };
			// PostMessage only queues WM_CLOSE; DoEvents dispatches it so FormClosed can run
			// before the result is printed.
			window.PostMessage(Win32Const.WM_CLOSE, 0, 0);
			Application.DoEvents();
			Console.WriteLine("Form closed: {0}", closed);
			return 0;
		}
	}
}
