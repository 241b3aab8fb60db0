// Stand-in for the shipping engine (com.nortetor.*): the auto-import settings, kept in the Preferences.
using com.nortetor.cordage.config;

namespace com.nortetor.cordage.autoimport
{
    public class AutoImportImplementation
    {
        private static Preferences preferences => PreferencesProvider.getPreferences();

        public string getPeriod() => preferences.get("autoimportPeriod", Period.OFF.toString());
        public void setPeriod(string value) => preferences.set("autoimportPeriod", value);
        public string getImportType() => preferences.get("autoimportImportType", "");
        public void setImportType(string value) => preferences.set("autoimportImportType", value);
        public string getSourceFolder() => preferences.get("autoimportSourceFolder", "");
        public void setSourceFolder(string value) => preferences.set("autoimportSourceFolder", value);
        public string getDestinationFolder() => preferences.get("autoimportDestinationFolder", "");
        public void setDestinationFolder(string value) => preferences.set("autoimportDestinationFolder", value);
        public bool isOverwriteExistingOrders() => preferences.get("autoimportOverwriteExistingOrders", java.lang.Boolean.FALSE).booleanValue();
        public void setOverwriteExistingOrders(java.lang.Boolean value) => preferences.set("autoimportOverwriteExistingOrders", value);
    }
}
