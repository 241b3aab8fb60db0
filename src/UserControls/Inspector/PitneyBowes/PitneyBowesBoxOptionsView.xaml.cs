/*
 * Code-behind for a Pitney Bowes inspector view; its constructor only runs InitializeComponent,
 * which builds the controls declared in the view's XAML.
 */
using ReadyShipper.UserControls.Inspector;
using ReadyShipper.ViewModels.Inspector;
using ReadyShipper.ViewModels.Inspector.Sections;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Utils;

namespace ReadyShipper.UserControls.Inspector.PitneyBowes
{
    public partial class PitneyBowesBoxOptionsView
    {
        public PitneyBowesBoxOptionsView()
        {
            InitializeComponent();
        }
    }
}
