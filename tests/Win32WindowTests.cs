/*
 * Exercises the Win32Window and Win32WinHelp wrappers against real forms on the test thread. Each
 * test builds a form through Show, finds its window by title or wraps a handle, makes one family
 * of calls and asserts on what the wrapper reports. Most tests dispose the form through using, so
 * the title is free for the next test. Pump must follow any step whose effect arrives as a window
 * message.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Sage.UI.WindowsAPI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sage.UI.WindowsAPI.Tests
{
	public class Win32WindowTests
	{
		/// <summary>
		/// Always adds two buttons and a text box, so Controls[0], [1] and [2] are those in that
		/// order, and pumps so the window is live before returning.
		/// </summary>
		static Form Show(string title)
		{
			Form form = new Form();
			form.Text = title;
			form.Controls.Add(new Button());
			form.Controls.Add(new Button());
			form.Controls.Add(new TextBox());
			form.Show();
			Pump();
			return form;
		}

		/// <summary>
		/// Five rounds of DoEvents with a 20 ms sleep, about 100 ms in all, give creation and
		/// posted messages time to be dispatched.
		/// </summary>
		static void Pump()
		{
			for (int i = 0; i < 5; i++)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// The window of a control among its siblings: the parent of its Handle.
		static Win32Window Outer(Control control)
		{
			return new Win32Window(control.Handle).Parent;
		}

		[Fact]
		public void TextIsFoundReadAndSet()
		{
			using (Form form = Show("Text job"))
			{
				Win32Window window = Win32Window.FindWindow(null, "Text job");
				Assert.False(window.IsNull);
				Assert.Equal("Text job", window.Text);
				window.Text = "Renamed job";
				Assert.Equal("Renamed job", window.Text);
				Assert.Equal(window, Win32Window.FindWindow(null, "Renamed job"));
				Assert.True(Win32Window.FindWindow(null, "Text job").IsNull);
			}
		}

		[Fact]
		public void TreeHoldsChildrenParentsAndOwners()
		{
			using (Form form = Show("Tree job"))
			using (Form other = Show("Other tree job"))
			{
				Win32Window window = Win32Window.FindWindow(null, "Tree job");
				Win32Window button = new Win32Window(form.Controls[0].Handle);
				Assert.True(window.Children.Contains(button));
				Assert.True(Win32Window.IsChild(window, button));
				Assert.False(Win32Window.IsChild(button, window));
				Assert.Equal(form.Handle, Outer(form.Controls[0]).Parent.Handle);
				// SetParent returns the old parent, the form, as an int; afterwards the button
				// counts as a child of the other form and no longer of this one.
				Assert.Equal(form.Handle.ToInt32(), Outer(form.Controls[0]).SetParent(other.Handle));
				Assert.True(Win32Window.IsChild(Win32Window.FindWindow(null, "Other tree job"), button));
				Assert.False(Win32Window.IsChild(window, button));
				Assert.True(Win32Window.TopLevelWindows.Contains(window));
				Assert.True(Win32Window.GetThreadWindows(window.ThreadId).Contains(window));
				Assert.Equal(Process.GetCurrentProcess().Id, window.ProcessId);
			}
		}

		[Fact]
		public void GeometryAgreesAfterMove()
		{
			Form form = Show("Geometry job");
			Win32Window window = Win32Window.FindWindow(null, "Geometry job");
			Assert.True(window.MoveWindow(40, 50, 300, 200, true));
			// GetRestoreRect gives left, top, width and height, while rcNormalPosition is expected
			// to hold right and bottom in its last two fields: 40 + 300 = 340 and 50 + 200 = 250.
			Assert.Equal(new Rectangle(40, 50, 300, 200), Win32Window.GetRestoreRect(window.Handle));
			WINDOWPLACEMENT placement = window.WindowPlacement;
			Assert.Equal(1u, placement.showCmd);
			Assert.Equal(new Rectangle(40, 50, 340, 250), placement.rcNormalPosition);
			Rect client = window.GetClientRect();
			Assert.Equal(300, client.right);
			Assert.Equal(200, client.bottom);
			form.Dispose();
			Pump();
			Assert.False(window.IsWindow());
			// Once disposal is pumped the handle is dead, and GetRestoreRect must throw exactly
			// Exception, because Assert.Throws does not accept subtypes.
			Assert.Throws<Exception>(() => Win32Window.GetRestoreRect(window.Handle));
		}

		[Fact]
		public void ShowWindowAndEnableWindowToggle()
		{
			using (Form form = Show("Visibility job"))
			{
				Win32Window button = Outer(form.Controls[0]);
				// ShowWindow reports the earlier visibility: true when hiding the visible button,
				// and false when showing it after the hide.
				Assert.True(button.ShowWindow(Win32Const.SW_HIDE));
				Assert.False(button.IsWindowVisible());
				Assert.False(button.ShowWindow(Win32Const.SW_SHOW));
				Assert.True(button.IsWindowVisible());
				Win32Window text = Outer(form.Controls[2]);
				// EnableWindow returns true only when the window was disabled before, so disabling
				// an enabled box gives false and re-enabling it gives true.
				Assert.False(text.EnableWindow(false));
				Assert.False(text.IsWindowEnabled());
				Assert.True(text.EnableWindow(true));
				Assert.True(text.IsWindowEnabled());
			}
		}

		[Fact]
		public void StylesAreAddedAndRemoved()
		{
			using (Form form = Show("Style job"))
			{
				Win32Window window = Win32Window.FindWindow(null, "Style job");
				Assert.Equal(Win32Const.WS_TABSTOP | Win32Const.WS_CHILDWINDOW,
					window.AddWindowStyles(Win32Const.WS_TABSTOP | Win32Const.WS_CHILDWINDOW));
				Assert.Equal(Win32Const.WS_CHILDWINDOW, window.RemoveWindowStyles(Win32Const.WS_TABSTOP));
				Assert.Equal(Win32Const.WS_CHILDWINDOW, window.WindowStyles);
				window.RemoveWindowStyles(Win32Const.WS_CHILDWINDOW);
				// With both bits removed, adding WS_POPUP is expected to leave 0x80000000, and
				// MakeToolWindow to set only 0x80 in the extended styles without touching the
				// plain ones.
				Assert.Equal(unchecked((int)0x80000000), window.AddWindowStyles(Win32Const.WS_POPUP));
				window.MakeToolWindow();
				Assert.Equal(0x80, window.WindowStylesEx);
				Assert.Equal(unchecked((int)0x80000000), window.WindowStyles);
			}
		}

		[Fact]
		public void ZOrderSetsTabOrder()
		{
			using (Form form = Show("Order job"))
			{
				Win32Window dialog = new Win32Window(form.Handle);
				Win32Window a = Outer(form.Controls[0]), b = Outer(form.Controls[1]), c = Outer(form.Controls[2]);
				foreach (Win32Window w in new Win32Window[] {a, b, c})
				{
					w.AddWindowStyles(Win32Const.WS_TABSTOP);
				}
				c.SetFirstInTabOrder();
				a.SetInTabOrder(c.Handle);
				b.SetInTabOrder(a.Handle);
				// The chain makes the tab order c, a, b: next from zero is c, next from b wraps to
				// c, and previous from c wraps to b.
				Assert.Equal(c.Handle, dialog.GetNextDlgTabItem(IntPtr.Zero, false));
				Assert.Equal(a.Handle, dialog.GetNextDlgTabItem(c.Handle, false));
				Assert.Equal(c.Handle, dialog.GetNextDlgTabItem(b.Handle, false));
				Assert.Equal(b.Handle, dialog.GetNextDlgTabItem(c.Handle, true));
				a.EnableWindow(false);
				// A disabled window is skipped, so next from c jumps over a to b.
				Assert.Equal(b.Handle, dialog.GetNextDlgTabItem(c.Handle, false));

				c.PutWindowToBack();
				// Sending c to the back leaves the Z order a, b, c, so c has b above it and
				// nothing below.
				Assert.Equal(a, dialog.GetTopWindow());
				Assert.Equal(b, a.GetNextWindow());
				Assert.Equal(b, c.GetPrevWindow());
				Assert.True(c.GetNextWindow().IsNull);
				c.BringWindowToTop();
				Assert.Equal(c, dialog.GetTopWindow());
			}
		}

		[Fact]
		public void ForegroundFollowsActivation()
		{
			using (Form form = Show("Activation job"))
			using (Form other = Show("Other activation job"))
			{
				Win32Window window = Win32Window.FindWindow(null, "Activation job");
				window.SetForegroundWindowOnThread();
				Assert.Equal(window, Win32Window.ForegroundWindow);
				new Win32Window(other.Handle).SetFocus();
				Assert.Equal(Win32Window.FindWindow(null, "Other activation job"), Win32Window.ActiveWindow);
			}
		}

		[Fact]
		public void PostedCloseClosesForm()
		{
			Form form = Show("Close job");
			bool closed = false;
			form.FormClosed += delegate { closed = true; };
			Assert.NotEqual(0, new Win32Window(form.Handle).PostMessage(Win32Const.WM_CLOSE, 0, 0));
			// PostMessage returns nonzero once the message is queued, but FormClosed fires only
			// after Pump dispatches it.
			Pump();
			Assert.True(closed);
		}

		[Fact]
		public void HelpPassesMajorAndMinorIds()
		{
			string log = Path.GetTempFileName();
			Environment.SetEnvironmentVariable("USER32_LOG", log);
			try
			{
				using (Form form = Show("Help job"))
				{
					Win32WinHelp.ShowHelp(form, "a.hlp", Win32WinHelp.HELP_CONTEXT, 2, 7);
					Win32WinHelp.ShowHelp(IntPtr.Zero, "b.hlp", Win32WinHelp.HELP_CONTEXT, 2, 7);
				}
				// Only the call with a form is expected to log a line; its data 131079 is 2 ×
				// 65536 + 7, with the major id in the high word and the minor id in the low word.
				Assert.Equal(new string[] {"WinHelp a.hlp 1 131079"}, File.ReadAllLines(log));
			}
			finally
			{
				Environment.SetEnvironmentVariable("USER32_LOG", null);
				File.Delete(log);
			}
		}

		[Fact]
		public void LastActivePopupIsTheOwnedForm()
		{
			using (Form form = Show("Owner job"))
			{
				Win32Window window = Win32Window.FindWindow(null, "Owner job");
				// No popup is owned yet, so a null window is expected; once the owned form shows,
				// both lookups name it.
				Assert.True(window.LastActivePopup.IsNull);
				Form owned = new Form();
				owned.Text = "Owned job";
				owned.Owner = form;
				owned.Show();
				Pump();
				Assert.Equal(Win32Window.FindWindow(null, "Owned job"), window.LastActivePopup);
				Assert.Equal(window.LastActivePopup, window.GetEnabledPopup());
			}
		}
	}
}
