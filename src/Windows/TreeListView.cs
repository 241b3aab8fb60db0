/*
 * TreeView that holds a GridViewColumnCollection and a column reorder flag as dependency
 * properties and takes its default style from a key of its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ReadyShipper.Windows
{  
    /// <summary>The custom tree list view control.</summary>
    public class TreeListView : System.Windows.Controls.TreeView
    {
        public static readonly DependencyProperty AllowsColumnReorderProperty =
            DependencyProperty.Register(
                "AllowsColumnReorder",
                typeof(bool),
                typeof(TreeListView),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Registered with a null default. Each instance gets its own collection in the
        /// constructor, since a collection given as the metadata default would be one object shared
        /// by every TreeListView.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(
                "Columns",
                typeof(GridViewColumnCollection),
                typeof(TreeListView),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Overriding the default style key makes WPF look up the theme style keyed by TreeListView
        /// instead of the inherited TreeView style.
        /// </summary>
        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TreeListView),
                new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        /// <summary>Initializes a new instance of the TreeListView class.</summary>
        public TreeListView()
        {
            Columns = new GridViewColumnCollection();
        }

        /// <summary>Gets or sets the columns collection.</summary>
        public GridViewColumnCollection Columns
        {
            get
            {
                // Both properties read and write through the dependency property system, so
                // bindings, styles and setters in markup all reach the same stored value.
                return (GridViewColumnCollection)this.GetValue(ColumnsProperty);
            }

            set
            {
                this.SetValue(ColumnsProperty, value);
            }
        }

        /// <summary>Gets or sets whether to allow reorder columns by dragging and dropping.</summary>
        public bool AllowsColumnReorder
        {
            get
            {
                return (bool)this.GetValue(AllowsColumnReorderProperty);
            }
            set
            {
                this.SetValue(AllowsColumnReorderProperty, value);
            }
        }
    } // TreeListView
} // ReadyShipper.Windows
