using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Windows;

namespace ReadyShipper.Properties
{
    /// <summary>
    /// The program's per-user application settings, kept by the .NET settings store in the user's
    /// profile. The Dev_ flags switch carrier accounts added afterwards to the carriers' test
    /// services.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Keys of the inspector sections the user left expanded.
        /// </summary>
        [UserScopedSetting]
        public StringCollection OpenSections
        {
            get => (StringCollection)this[nameof(OpenSections)];
            set => this[nameof(OpenSections)] = value;
        }

        /// <summary>
        /// A WindowState name: "Normal" or "Maximized".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public string MainWindowState
        {
            get => (string)this[nameof(MainWindowState)];
            set => this[nameof(MainWindowState)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Dev_UseAsendiaSandbox
        {
            get => (bool)this[nameof(Dev_UseAsendiaSandbox)];
            set => this[nameof(Dev_UseAsendiaSandbox)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Dev_UseDhlDeSandbox
        {
            get => (bool)this[nameof(Dev_UseDhlDeSandbox)];
            set => this[nameof(Dev_UseDhlDeSandbox)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Dev_UsePitneyBowesSandbox
        {
            get => (bool)this[nameof(Dev_UsePitneyBowesSandbox)];
            set => this[nameof(Dev_UsePitneyBowesSandbox)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Dev_UseVisibleSandbox
        {
            get => (bool)this[nameof(Dev_UseVisibleSandbox)];
            set => this[nameof(Dev_UseVisibleSandbox)] = value;
        }

        /// <summary>
        /// Puts back the defaults of values that cannot be used, such as an unknown window state
        /// left by an edited or older settings file.
        /// </summary>
        public void Validate()
        {
            if (!Enum.TryParse(MainWindowState, out WindowState state) || state == WindowState.Minimized)
            {
                MainWindowState = WindowState.Normal.ToString();
            }
        }
    }
}
