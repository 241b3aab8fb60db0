/*
 * Wraps a CustomProgressBarDialogViewModel in a window. Start runs the view model, its Completed
 * event closes the window, and every close, including that one, cancels the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using ReadyShipper.ViewModels.Dialogs.ProgressBar;
using CompletedEventHandler = ReadyShipper.ViewModels.Dialogs.ProgressBar.CompletedEventHandler;

namespace ReadyShipper.Windows.Dialogs.Progress
{
    /// <summary>
    ///     Interaction logic for ProgressBarDialog.xaml
    /// </summary>
    public partial class ProgressBarDialog
    {
        public ProgressBarDialog(CustomProgressBarDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            // With no view model, nothing subscribes to Completed, so the window never closes by
            // itself.
            if (ViewModel != null)
            {
                ViewModel.Completed += ViewModel_Completed;    
            }
            Closing += (s, args) => ViewModel?.Cancel();
        }

        public CustomProgressBarDialogViewModel ViewModel => DataContext as CustomProgressBarDialogViewModel;


        public void Start()
        {
            ViewModel?.Start();
        }

        private void ViewModel_Completed(List<long> processedOrderIds)
        {
            // Completed may be raised off the UI thread, so Close is marshalled through the
            // dispatcher.
            Dispatcher.Invoke(new Action(Close));            
        }

        private void _btnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            _btnCancel.IsEnabled = false;

            // With no view model, the cancel counts as confirmed; otherwise a declined
            // confirmation enables the button again.
            if (!(ViewModel?.IsCancellationConfirmed() ?? true))
            {
                _btnCancel.IsEnabled = true;
                return;
            }

            ViewModel?.Cancel();
        }
    }
}
