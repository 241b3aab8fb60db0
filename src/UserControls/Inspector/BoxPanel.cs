using System.Windows;
using System.Windows.Controls;

namespace ReadyShipper.UserControls.Inspector
{
	/// <summary>
	///     This control is used for displaying measured box or box list in Box Inspector in Package Editor
	/// </summary>
	internal class BoxPanel : StackPanel
	{
		#region Dependency Properties

		/// <summary>
		/// Registered as attached, so IsSelected can also be set on other elements. It defaults to
		/// false, and the callback takes no action.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.RegisterAttached(nameof(IsSelected),
			typeof(bool), typeof(BoxPanel), new FrameworkPropertyMetadata(false, IsSelectedPropertyChangedCallBack));

		private static void IsSelectedPropertyChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public bool IsSelected
		{
			get => (bool)GetValue(IsSelectedProperty);
			set => SetValue(IsSelectedProperty, value);
		}

		#endregion
	}
}
