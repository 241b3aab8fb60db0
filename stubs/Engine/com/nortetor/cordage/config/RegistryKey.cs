// Stand-in for the shipping engine (com.nortetor.*): a named setting read and written through Preferences.getValue/setValue.
namespace com.nortetor.cordage.config
{
    public sealed class RegistryKey
    {
        public static readonly RegistryKey ACCOUNTS_PAGE_SKIPPED = new RegistryKey("ACCOUNTS_PAGE_SKIPPED", typeof(java.lang.Boolean), java.lang.Boolean.FALSE);
        public static readonly RegistryKey PRODUCT_DEFAULT_IMPORT_FOLDER = new RegistryKey("PRODUCT_DEFAULT_IMPORT_FOLDER", typeof(string), "");
        public static readonly RegistryKey READYCLOUD_EXPERIMENTAL_MODE = new RegistryKey("READYCLOUD_EXPERIMENTAL_MODE", typeof(java.lang.Boolean), java.lang.Boolean.FALSE);
        public static readonly RegistryKey READYCLOUD_TEST_ENDPOINT_HOST = new RegistryKey("READYCLOUD_TEST_ENDPOINT_HOST", typeof(string), "");
        public static readonly RegistryKey READYCLOUD_TEST_ENDPOINT_PORT = new RegistryKey("READYCLOUD_TEST_ENDPOINT_PORT", typeof(string), "");
        public static readonly RegistryKey READYCLOUD_TEST_ENDPOINT_SCHEMA = new RegistryKey("READYCLOUD_TEST_ENDPOINT_SCHEMA", typeof(string), "");
        public static readonly RegistryKey READYCLOUD_TEST_MODE = new RegistryKey("READYCLOUD_TEST_MODE", typeof(java.lang.Boolean), java.lang.Boolean.FALSE);
        public static readonly RegistryKey SETTINGS_FORM_REFERENCE_BARCODE = new RegistryKey("SETTINGS_FORM_REFERENCE_BARCODE", typeof(Preferences.ReferenceBarcodeContent), Preferences.ReferenceBarcodeContent.NONE);
        public static readonly RegistryKey SETTINGS_FORM_STYLE = new RegistryKey("SETTINGS_FORM_STYLE", typeof(string), "");
        public static readonly RegistryKey SETTINGS_LOGO_PATH = new RegistryKey("SETTINGS_LOGO_PATH", typeof(string), "");
        public static readonly RegistryKey SETTINGS_TERMS = new RegistryKey("SETTINGS_TERMS", typeof(string), "");

        private readonly string keyName;
        private readonly System.Type valueType;
        private readonly object defaultValue;

        private RegistryKey(string keyName, System.Type valueType, object defaultValue)
        {
            this.keyName = keyName;
            this.valueType = valueType;
            this.defaultValue = defaultValue;
        }

        public string name() => keyName;

        internal System.Type getValueType() => valueType;

        internal object getDefaultValue() => defaultValue;

        public override string ToString() => keyName;
    }
}
