using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ReadyShipper.Windows
{
    /// <summary>The tree list view expander class.</summary>
    public class TreeListViewExpander : ToggleButton
    {
        /// <summary>Initializes a new instance of the TreeListViewExpander class.</summary>
        public TreeListViewExpander()
            : base()
        {
        }
    } // TreeListViewExpander
} // ReadyShipper.Windows
