/*
 * Turns mouse presses on a window's edge elements into resize requests sent to the native window
 * that hosts them. It also swaps the mouse cursor to a sizing arrow while the pointer is over an
 * edge. Each press handler passes a ResizeDirection to SendResizeMessage, which finds the
 * element's window handle and sends it one message.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace ReadyShipper.UserControls.Windows
{

	public partial class ResizableBorder : UserControl
	{

		private enum ResizeDirection
		{
			/// <summary>
			/// These numbers are sent as the message's wParam, so each member's value is exactly
			/// what the receiving window gets.
			/// </summary>
			Left = 61441,
			Right = 61442,
			Top = 61443,
			Bottom = 61446,
			BottomRight = 61448
		}

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		public ResizableBorder()
		{
			InitializeComponent();
		}
		private void SendResizeMessage(object sender, ResizeDirection direction)
		{
			if (!(sender is Visual visual))
			{
				return;
			}
			// An element not yet shown in a native window has no HwndSource, so the press is
			// ignored.
			if (!(PresentationSource.FromVisual(visual) is HwndSource hwndSource))
			{
				return;
			}
			// SendMessage waits until the window has handled the message.
			SendMessage(hwndSource.Handle, 274u, (IntPtr)(int)direction, IntPtr.Zero);
		}

		private void WindowResizeNorth(object sender, MouseButtonEventArgs e)
		{
			SendResizeMessage(sender, ResizeDirection.Top);
		}

		private void WindowResizeSouth(object sender, MouseButtonEventArgs e)
		{
			SendResizeMessage(sender, ResizeDirection.Bottom);
		}

		private void WindowResizeWest(object sender, MouseButtonEventArgs e)
		{
			SendResizeMessage(sender, ResizeDirection.Left);
		}

		private void WindowResizeEast(object sender, MouseButtonEventArgs e)
		{
			SendResizeMessage(sender, ResizeDirection.Right);
		}

		private void BorderVertical_OnMouseEnter(object sender, MouseEventArgs e)
		{
			// The override applies across the whole application until the shared leave handler
			// clears it.
			Mouse.OverrideCursor = Cursors.SizeWE;
		}

		private void BorderHorizontal_OnMouseEnter(object sender, MouseEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.SizeNS;
		}

		/// <summary>
		/// Clears the cursor override, so every edge element must
		/// share this leave handler.
		/// </summary>
		private void BorderAll_OnMouseLeave(object sender, MouseEventArgs e)
		{
			Mouse.OverrideCursor = null;
		}

		private void BorderSouthEast_OnMouseEnter(object sender, MouseEventArgs e)
		{
			Mouse.OverrideCursor = Cursors.SizeNWSE;
		}

		private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			SendResizeMessage(sender, ResizeDirection.BottomRight);
		}
	}
}
