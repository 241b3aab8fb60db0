/*
 * Child window that is hidden instead of closed: every close request is cancelled, so the same
 * instance and its contents can be shown again.
 */
namespace ReadyShipper.Diagnostic.UI;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Windows;

public partial class LogWindow : ChildWindow {
    public LogWindow() {
        InitializeComponent();

        Closing += LogWindow_Closing;
    }

    private void LogWindow_Closing(object sender, CancelEventArgs e) {
        e.Cancel = true;
        Hide();
    }
}
