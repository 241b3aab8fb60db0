using System;
using System.IO;
using System.Runtime.CompilerServices;
using com.nortetor.cordage.config;
using ReadyShipper.Cordage.Settings;
using Xunit;

namespace Shipping.Tests
{
    /// <summary>
    /// Settings7 over the engine's preferences. Settings7 derives from PropertyNotifier, whose
    /// constructor needs WPF, so it is taken without running constructors; it keeps no values of
    /// its own.
    /// </summary>
    public class SettingsTests
    {
        // Job: a setting changed in the settings window is saved and read back at the next start.
        [Fact]
        public void ChangedSetting_SavedBySettings7_IsReadBackFromTheFile()
        {
            var preferences = DataTestSupport.EnsurePreferences();
            var settings = (Settings7)RuntimeHelpers.GetUninitializedObject(typeof(Settings7));
            var path = Path.Combine(Path.GetTempPath(), $"settings7-{Guid.NewGuid():N}.json");
            var original = settings.PreventViewFormRefreshing;
            try
            {
                settings.PreventViewFormRefreshing = !original;
                settings.SetFileName(path);

                settings.Save();

                Assert.Equal(!original, preferences.isPreventViewFormRefreshingEnabled());
                Assert.Equal(!original, new Preferences(new FileSettings(path)).isPreventViewFormRefreshingEnabled());
            }
            finally
            {
                settings.PreventViewFormRefreshing = original;
                File.Delete(path);
            }
        }

        [Fact]
        public void Save_WithoutAFileName_Throws()
        {
            DataTestSupport.EnsurePreferences();
            var settings = (Settings7)RuntimeHelpers.GetUninitializedObject(typeof(Settings7));

            Assert.Throws<ArgumentNullException>(() => settings.Save());
        }
    }
}
