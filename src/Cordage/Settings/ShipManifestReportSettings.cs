/*
 * Each of the three classes exposes one report's tag list and its skip-with-tags flag as
 * properties over the shared preferences from PreferencesProvider. They hold no state: every get
 * and set goes straight to the preferences object, and tags are converted between Java and native
 * lists.
 */
namespace ReadyShipper.Cordage.Settings
{
    using System.Collections.Generic;
    using com.nortetor.cordage.config;
    using java.util;
    using ReadyShipper.Cordage.Http;

    public class ShipManifestReportSettings : IReportSettings
    {
        public List<string> Tags
        {
            get => PreferencesProvider.getPreferences().getShipManifestReportTags().ToNativeList<string>();
            // A null tag list is stored as an empty Java ArrayList rather than passed on as null.
            set => PreferencesProvider.getPreferences().setShipManifestReportTags(value?.ToJavaList() ?? new ArrayList());
        }

        public bool IsSkippingWithTags
        {
            get => PreferencesProvider.getPreferences().isShipManifestReportSkippingWithTags();
            set => PreferencesProvider.getPreferences().setShipManifestReportSkippingWithTags(value);
        }
    }

    public class PickReportSettings : IReportSettings
    {
        public List<string> Tags
        {
            get => PreferencesProvider.getPreferences().getPickReportTags().ToNativeList<string>();
            // As with the manifest tags, null becomes an empty Java list.
            set => PreferencesProvider.getPreferences().setPickReportTags(value?.ToJavaList() ?? new ArrayList());
        }

        public bool IsSkippingWithTags
        {
            get => PreferencesProvider.getPreferences().isPickReportSkippingWithTags();
            set => PreferencesProvider.getPreferences().setPickReportSkippingWithTags(value);
        }
    }

    public class PackingSlipReportSettings : IReportSettings
    {
        public List<string> Tags
        {
            get => PreferencesProvider.getPreferences().getPackingSlipReportTags().ToNativeList<string>();
            // As with the manifest tags, null becomes an empty Java list.
            set => PreferencesProvider.getPreferences().setPackingSlipReportTags(value?.ToJavaList() ?? new ArrayList());
        }

        public bool IsSkippingWithTags
        {
            get => PreferencesProvider.getPreferences().isPackingSlipReportSkippingWithTags();
            set => PreferencesProvider.getPreferences().setPackingSlipReportSkippingWithTags(value);
        }
    }
}
