/*
 * Holds the main window's automation menu handlers and a window-wide key handler that runs rules
 * by hotkey. The rules, recipes and ship type converter windows open as modal dialogs, and each
 * action that can change the rules then reloads RegisteredAutomationRules. The key handler builds
 * a text such as "Ctrl+Shift+F5" from the pressed key and the held modifiers and looks it up among
 * the registered rules. It then fetches the live rule by its UUID and runs it on every selected
 * order through ForEachSelectedOrder.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using com.nortetor.cordage.plugins.automation;
using ReadyShipper.Automation;
using ReadyShipper.Constants;
using ReadyShipper.ViewModels.Dialogs.Progress;
using ReadyShipper.Windows.Automation.Recipes;
using ReadyShipper.Windows.Automation.Rules;

namespace ReadyShipper.Windows.Main
{
    /// <summary>
    /// The automation menu (rules, recipes, ship type converter) and the rule hotkeys.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The registered rules are read again once the rules window closes, so edited hotkeys
        /// take effect at once.
        /// </summary>
        private void MenuItem_AutomationRules_OnClick(object sender, RoutedEventArgs e)
        {
            new RulesWindow().ShowDialog();
            ReloadRegisteredAutomationRules();
        }

        private void MenuItem_AutomationRecipes_OnClick(object sender, RoutedEventArgs e)
        {
            new RecipesWindow().ShowDialog();
        }

        private void MenuItem_ShipTypeConverter_OnClick(object sender, RoutedEventArgs e)
        {
            ShipTypeConverterWindow.Instance.ShowDialog();
        }

        private void MenuItem_CreateSampleConversionRules_OnClick(object sender, RoutedEventArgs e)
        {
            AutomationRuleService.CreateSampleConversionRule();
            AutomationRuleService.CreateMoreComplexSampleConversionRule();
            // Reloaded so that a hotkey on the new sample rules works without a restart.
            ReloadRegisteredAutomationRules();
        }

        /// <summary>
        /// A key combination such as "Ctrl+Shift+F5" that a registered rule has runs that rule on
        /// the selected orders.
        /// </summary>
        private async void MainWindow_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // A modifier pressed on its own is not a hotkey, so the handler waits for the key that
            // completes the combination.
            if (key is Key.LeftShift or Key.RightShift or Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt or Key.LWin or Key.RWin)
                return;

            // Modifiers are always written in Ctrl, Shift, Alt order, so a stored hotkey must use
            // that order. For example, Shift and Ctrl held with F5 gives "Ctrl+Shift+F5". The
            // lookup below ignores case.
            var hotkey = ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control ? "Ctrl+" : string.Empty)
                         + ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? "Shift+" : string.Empty)
                         + ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt ? "Alt+" : string.Empty)
                         + key;

            var ruleItem = RegisteredAutomationRules.FirstOrDefault(r => string.Equals(r.Hotkey, hotkey, StringComparison.OrdinalIgnoreCase));
            // A registered entry whose rule the manager no longer knows counts as no match, and
            // the key goes on to the controls.
            var rule = ruleItem == null ? null : AutomationRuleManager.getInstance().getRuleByUUID(ruleItem.UUID);
            if (rule == null)
                return;

            // Marked handled only when a rule matched, so every other key still reaches the
            // focused control.
            e.Handled = true;
            await ForEachSelectedOrder<ProgressIndicationViewModel>($"Rule \"{rule.getName()}\"",
                (index, order, cancelToken, uiWrapper) =>
                {
                    // Orders not yet started when Cancel is pressed are skipped; an order whose
                    // rule is already running finishes.
                    if (cancelToken?.IsCancellationRequested == true)
                        return;

                    AutomationRuleManager.getInstance().runRule(rule, order.CordageOrder);
                    order.UpdateBoxItems(true);
                    // A null property name is the INotifyPropertyChanged signal that every
                    // property changed, so the order's whole row is re-read.
                    order.OnPropertyChanged(null);
                });
            AddLog($"Rule \"{rule.getName()}\" was run on the selected orders.", SeverityLevel.Warn);
        }
    }
}
