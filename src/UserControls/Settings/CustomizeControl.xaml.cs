using System.Windows.Controls;

namespace ReadyShipper.UserControls.Settings
{
	/// <summary>
	/// Interaction logic for CustomizeControl.xaml
	/// </summary>
	public partial class CustomizeControl : DockPanel
	{
		/// <summary>
		/// Layout and behaviour come from the XAML.
		/// </summary>
		public CustomizeControl()
		{
			InitializeComponent();
		}
	}
}
