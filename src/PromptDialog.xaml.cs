/*
 * Implements a modal child window that asks a question and returns the typed answer, together with
 * the text of an order-list combo box. Prompt builds and centres the dialog and blocks until it
 * closes. It then returns the text only when OK was pressed.
 */
using System.Windows;
using System.Windows.Media.Effects;
using ReadyShipper.Windows;

namespace ReadyShipper {
    public partial class PromptDialog : ChildWindow {
        public PromptDialog() {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor fills in the question, title and default answer and hooks the
        /// Loaded focus handler.
        /// </summary>
        public PromptDialog( string question, string title, string defaultValue = "" ) {
            InitializeComponent();
            Loaded += PromptDialog_Loaded;
            txtQuestion.Text = question;
            Title = title;
            _txtName.Text = defaultValue;
        }

        private void PromptDialog_Loaded( object sender, RoutedEventArgs e ) {
            // Focus is set at Loaded because the text box cannot take focus before the window is
            // shown.
            _txtName.Focus();
        }

        /// <summary>
        /// OK returns the current text. Cancel or closing returns null.
        /// </summary>
        public static string Prompt( string question, string title, string defaultValue, out string orderList ) {
            PromptDialog promptDialog = new PromptDialog( question, title, defaultValue );
            promptDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            promptDialog.ShowDialog();
            // Cancel closes without setting DialogResult, so it stays null. The != true test
            // treats both null and false as a cancel.
            if ( promptDialog.DialogResult != true ) {
                orderList = null;
                return null;
            }
            orderList = promptDialog.OrderList;
            return promptDialog.ResponseText;
        }

        public string ResponseText => _txtName.Text;
        public string OrderList => _comboOrderList.Text;

        private void btnOk_Click( object sender, RoutedEventArgs e ) {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click( object sender, RoutedEventArgs e ) {
            Close();
        }
    }
}
