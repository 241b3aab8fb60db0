/*
 * Dialog for uploading a supporting document to a UPS InsureShield claim for one box. The user
 * picks a file through an open-file dialog, which stores the path on the XAML-bound
 * UploadDocumentViewModel. The upload button then validates that path and awaits the upload while
 * the window is disabled. Any validation failure shows a warning balloon next to the file path
 * field.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ReadyShipper.Diagnostic;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Insurance.InsureShield;
using ReadyShipper.Windows.Dialogs.Information;

namespace ReadyShipper.Windows.Insurance.InsureShield
{
    /// <summary>
    /// Interaction logic for UploadDocumentWindow.xaml
    /// </summary>
    public partial class UploadDocumentWindow : BaseWindow
    {
        public UploadDocumentWindow(Model.Box box)
        {
            InitializeComponent();
            ViewModel.Load(box);
        }

        private UploadDocumentViewModel ViewModel => ValidationHelper.CheckNotNull(
            DataContext as UploadDocumentViewModel, null, nameof(ViewModel));

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void ButtonUpload_Click(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
                return;
            }

            // The window stays disabled and the uploading text visible only while the await runs;
            // finally restores both even when the upload throws.
            IsEnabled = false;
            TextUploading.Visibility = Visibility.Visible;

            try
            {
                var claim = await ViewModel.UploadUpsInsureShieldClaimDocumentAsync();
                if (claim)
                {
                    new InformationDialog("Document was uploaded for UPS claim review.",
                            "Information", "Ok")
                        .ShowDialog();
                }

                // Closes after any completed attempt; the confirmation dialog appears only when
                // the view model reports success.
                Close();
            }
            finally
            {
                IsEnabled = true;
                TextUploading.Visibility = Visibility.Hidden;
            }
        }

        private bool Validate()
        {
            if (ViewModel.Validate())
            {
                return true;
            }

            // Only the first issue found gets a balloon, so an empty path is reported before a
            // missing file, and a missing file before one that is too large.
            if (ViewModel.Issues.FilePathEmpty)
            {
                ShowWarning("File Path empty.", DocumentFilePathControl);
                return false;
            }

            if (ViewModel.Issues.DocumentDoesNotExist)
            {
                ShowWarning("UPS Claim Document not found.", DocumentFilePathControl);
          
                return false;
            }

            if (ViewModel.Issues.DocumentMoreThan5Mb)
            {
                ShowWarning("UPS Claim Document is too big (5Mb limit).", DocumentFilePathControl);

                return false;
            }

            // Reached when validation fails with none of these flags set: no balloon is shown and
            // the upload is refused.
            return false;
        }

        private void ShowWarning(string text, Control textBox)
        {
            new Balloon(this, textBox, text, BalloonType.Warning).Show();
        }

        private void DocumentFilePathButtonControl_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                Title = "Select a document for claim review",
            };

            // ShowDialog returns a nullable bool, so cancelling or closing the dialog leaves the
            // current path unchanged.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            ViewModel.DocumentFilePath = dialog.FileName;
        }
    }
}
