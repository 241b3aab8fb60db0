using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.ViewModels.Automation.Rules;

namespace ReadyShipper.ViewModels.Settings
{
    /// <summary>
    /// Checks a key combination such as "Ctrl+Shift+F5" before it becomes a rule's hotkey.
    /// </summary>
    public static class HotkeyViewModel
    {
        /// <summary>
        /// Combinations the program or the system already uses (editing, window and text keys).
        /// </summary>
        private static readonly HashSet<string> ReservedHotkeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Ctrl+A", "Ctrl+C", "Ctrl+V", "Ctrl+X", "Ctrl+Z", "Ctrl+Y", "Ctrl+F", "Ctrl+P", "Ctrl+S",
            "Alt+F4", "Ctrl+F4", "Alt+Tab", "Ctrl+Tab", "Ctrl+Escape",
        };

        private static readonly string[] Modifiers = { "Ctrl+", "Alt+" };

        /// <summary>
        /// A hotkey needs Ctrl or Alt, or is a function key, and is not a reserved combination.
        /// </summary>
        public static bool IsAllowed(string hotkey)
        {
            if (string.IsNullOrWhiteSpace(hotkey) || ReservedHotkeys.Contains(hotkey))
            {
                return false;
            }

            var key = hotkey.Split('+').Last();
            var isFunctionKey = key.Length > 1 && key[0] == 'F' && key.Skip(1).All(char.IsDigit);

            return isFunctionKey || Modifiers.Any(m => hotkey.Contains(m));
        }

        /// <summary>
        /// Tells why a hotkey cannot be used, or which registered rule already has it; null when
        /// there is nothing to warn about.
        /// </summary>
        public static string GetWarning(string hotkey, List<RuleViewModel> rules)
        {
            if (!IsAllowed(hotkey))
            {
                return $"{hotkey} cannot be used as a hotkey. Use a function key, or a key with Ctrl or Alt.";
            }

            var rule = rules?.FirstOrDefault(r => string.Equals(r.Hotkey, hotkey, StringComparison.OrdinalIgnoreCase));

            return rule == null ? null : $"{hotkey} is already used by the rule \"{rule.Name}\".";
        }
    }
}
