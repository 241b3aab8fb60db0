/*
 * Lets the user test a recipe expression from the editor. The click handler disables the whole
 * panel and shows a warning while the view model runs the test asynchronously. It then logs either
 * success or the returned failure message to the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.Automation.Recipes;
using ReadyShipper.Windows.Main;
using ReadyShipper.Constants;

namespace ReadyShipper.Windows.Automation.Recipes;

/// <summary>
///     Interaction logic for RecipeEditorControl.xaml
/// </summary>
public partial class RecipeEditorControl : DockPanel
{
    public RecipeEditorControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The cast yields null when DataContext holds any other type, and that null is what the check
    /// receives.
    /// </summary>
    public RecipeEditorViewModel ViewModel => ValidationHelper.CheckNotNull(DataContext as RecipeEditorViewModel, null, nameof(ViewModel));

    private async void TestButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Disabling the panel before the await blocks a second test or edits while one runs; the
        // finally block restores it even if the test throws.
        IsEnabled = false;
        ExpressionTestingWarning.Visibility = Visibility.Visible;

        try
        {

            var message = await ViewModel.TestExpressionAsync();

            // An empty or whitespace-only message counts as success; any other text is taken as
            // the failure reason.
            if (String.IsNullOrWhiteSpace(message))
            {
                MainWindow.AddLog(String.Format("Recipe `{0}` was tested successfully.", ViewModel.RecipeName), SeverityLevel.Warn);
            }
            else
            {
                MainWindow.AddErrorLog(String.Format("Recipe `{0}` test failed with message: {1}", ViewModel.RecipeName, message));
            }
        }
        finally
        {
            IsEnabled = true;
            ExpressionTestingWarning.Visibility = Visibility.Hidden;
        }
    }
}
