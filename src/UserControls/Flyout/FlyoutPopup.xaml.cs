/*
 * A child window that closes once its animation ends unless the mouse is over it; pressing it puts
 * the main window into movement mode.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ReadyShipper.Windows;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.UserControls.Flyout
{
	public partial class FlyoutPopup : ChildWindow
	{
		public FlyoutPopup()
		{
			InitializeComponent();
			Loaded += FlyoutPopup_Loaded;
		}

		private void FlyoutPopup_Loaded(object sender, RoutedEventArgs e)
		{
		}

		private void DoubleAnimationCompleted(object sender, EventArgs e)
		{
			if (!IsMouseOver)
			{
				Close();
			}
		}

		private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			MainWindow instance = MainWindow.Instance;
			if (instance == null)
			{
				return;
			}
			// Switching only turns movement mode on: if it is already on, a press leaves it as it
			// is.
			if (instance.IsMovementMode)
			{
				return;
			}
			instance.SwitchMovementMode();
		}
	}
}
