// Stand-in for the shipping engine (com.nortetor.*): the program's settings, kept in a FileSettings; save() writes them there.
using System.Linq;
using com.nortetor.cordage.config.reports;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.orders;

namespace com.nortetor.cordage.config
{
    public class Preferences : CorePreferences
    {
        public Preferences()
        {
        }

        public Preferences(FileSettings settings) : base(settings)
        {
        }

        // Values kept under a RegistryKey

        public object getValue(RegistryKey key) => get(key.name(), key.getValueType(), key.getDefaultValue());

        /// <summary>Stores value under key and gives back the value it replaces.</summary>
        public object setValue(RegistryKey key, object value)
        {
            var previous = getValue(key);
            set(key.name(), value);
            return previous;
        }

        public bool getBool(RegistryKey key)
        {
            var value = getValue(key);
            return value is java.lang.Boolean boolean ? boolean.booleanValue() : "true".Equals(value?.ToString(), System.StringComparison.OrdinalIgnoreCase);
        }

        public string getString(RegistryKey key) => getValue(key)?.ToString();

        public string getProductDefaultImportFolder() => getString(RegistryKey.PRODUCT_DEFAULT_IMPORT_FOLDER);

        // The cached logo image is read again from SETTINGS_LOGO_PATH when next needed; the stand-in caches none.
        public void clearOptionsCachedLogo()
        {
        }

        // Printing

        public bool noAutoPrint() => get("dontAutoPrint", false);
        public void setDontAutoPrint(bool value) => set("dontAutoPrint", value);
        public PrinterSetup getPrintSetup() => get("printSetup", new PrinterSetup());
        public void setPrintSetup(PrinterSetup value) => set("printSetup", value);
        public bool isAddressLabelEnabled() => get("addressLabelEnabled", false);
        public void setAddressLabelEnabled(bool value) => set("addressLabelEnabled", value);
        public bool isSettingsFormShowPricing() => get("settingsFormShowPricing", false);
        public void setSettingsFormShowPricing(bool value) => set("settingsFormShowPricing", value);
        public ReferenceDefaultContent getReferenceDefault() => get<ReferenceDefaultContent>("referenceDefault", null);
        public void setReferenceDefault(ReferenceDefaultContent value) => set("referenceDefault", value);
        public ReferenceDefaultContent getReference2Default() => get<ReferenceDefaultContent>("reference2Default", null);
        public void setReference2Default(ReferenceDefaultContent value) => set("reference2Default", value);

        // Units and new orders

        public DBWeight.Unit getWeightUnits() => get("weightUnits", DBWeight.Unit.LB);
        public void setWeightUnits(DBWeight.Unit value) => set("weightUnits", value);
        public DBLength.Unit getLengthUnits() => get("lengthUnits", DBLength.Unit.IN);
        public void setLengthUnits(DBLength.Unit value) => set("lengthUnits", value);
        public string getCreateOrderPrefix() => get("createOrderPrefix", "");
        public void setCreateOrderPrefix(string value) => set("createOrderPrefix", value);
        public java.lang.Long getCreateOrderNumber() => get("createOrderNumber", new java.lang.Long(1));
        public void setCreateOrderNumber(java.lang.Long value) => set("createOrderNumber", value);
        public string getDefaultShipVia() => get("defaultShipVia", "");
        public void setDefaultShipVia(string value) => set("defaultShipVia", value);
        public string getDefaultShipType() => get("defaultShipType", "");
        public void setDefaultShipType(string value) => set("defaultShipType", value);

        // Boxes and items

        public java.lang.Boolean isOptionsAddBoxWeight() => get("optionsAddBoxWeight", java.lang.Boolean.FALSE);
        public void setOptionsAddBoxWeight(java.lang.Boolean value) => set("optionsAddBoxWeight", value);
        public DBWeight getOptionsBoxWeight() => get("optionsBoxWeight", DBWeight.UNSET);
        public void setOptionsBoxWeight(DBWeight value) => set("optionsBoxWeight", value);
        public GeneralDescriptionOption getBoxDescriptionFillingOption() => get<GeneralDescriptionOption>("boxDescriptionFillingOption", null);
        public void setBoxDescriptionFillingOption(GeneralDescriptionOption value) => set("boxDescriptionFillingOption", value);
        public DBString getBoxDescriptionFillingCustomValue() => get("boxDescriptionFillingCustomValue", DBString.UNSET);
        public void setBoxDescriptionFillingCustomValue(DBString value) => set("boxDescriptionFillingCustomValue", value);
        public DeclaredValueOption getDeclaredValueFillingOption() => get<DeclaredValueOption>("declaredValueFillingOption", null);
        public void setDeclaredValueFillingOption(DeclaredValueOption value) => set("declaredValueFillingOption", value);
        public DBString getDefaultContentType() => get("defaultContentType", DBString.UNSET);
        public void setDefaultContentType(DBString value) => set("defaultContentType", value);
        public java.util.List getDefaultProducts() => getList("defaultProducts", typeof(readycloud.Product));
        public void setDefaultProducts(java.util.List value) => set("defaultProducts", value);

        // Addresses

        public bool isAdvancedAddressValidation() => get("advancedAddressValidation", false);
        public void setAdvancedAddressValidation(bool value) => set("advancedAddressValidation", value);
        public java.lang.Boolean isImportAsResidentalByDefault() => get("importAsResidentalByDefault", java.lang.Boolean.FALSE);
        public void setImportAsResidentalByDefault(java.lang.Boolean value) => set("importAsResidentalByDefault", value);
        public java.lang.Boolean isAutoFillPhoneNumber() => get("autoFillPhoneNumber", java.lang.Boolean.FALSE);
        public void setAutoFillPhoneNumber(java.lang.Boolean value) => set("autoFillPhoneNumber", value);
        public java.lang.Boolean isShowAutomaticZipCodeCorrections() => get("showAutomaticZipCodeCorrections", java.lang.Boolean.FALSE);
        public void setShowAutomaticZipCodeCorrections(java.lang.Boolean value) => set("showAutomaticZipCodeCorrections", value);
        public bool alwaysOverrideShipOrigin() => get("alwaysOverrideShipOrigin", false);
        public bool isShipFromAddressSet() => !getDefaultShipFrom().getAddress().isEmpty();

        // Shipping profiles

        public java.util.List getShippingProfiles() => getList("shippingProfiles", typeof(ShippingProfile));
        public void setShippingProfiles(java.util.List value) => set("shippingProfiles", value);

        public java.util.Optional getShippingProfileById(string id)
        {
            var profile = getShippingProfiles().Cast<ShippingProfile>().FirstOrDefault(p => p != null && p.getId() != null && p.getId() == id);
            return java.util.Optional.ofNullable(profile);
        }

        // Genie shipping: the carriers and the services ("carrier/service") switched off

        public java.util.List getGenieDisabledShippers() => getList("genieDisabledShippers", typeof(string));
        public void setGenieDisabledShippers(java.util.List value) => set("genieDisabledShippers", value);

        // Auto-import over FTP

        public string getAutoimportFtpUsername() => get("autoimportFtpUsername", "");
        public void setAutoimportFtpUsername(string value) => set("autoimportFtpUsername", value);
        public string getAutoimportFtpPassword() => get("autoimportFtpPassword", "");
        public void setAutoimportFtpPassword(string value) => set("autoimportFtpPassword", value);
        public java.lang.Boolean getAutoimportFtpPassiveMode() => get("autoimportFtpPassiveMode", java.lang.Boolean.FALSE);
        public void setAutoimportFtpPassiveMode(java.lang.Boolean value) => set("autoimportFtpPassiveMode", value);
        public bool getFocusKeyedImportAutomatically() => get("focusKeyedImportAutomatically", false);
        public void setFocusKeyedImportAutomatically(bool value) => set("focusKeyedImportAutomatically", value);

        // Import and export maps, each kept whole

        public java.util.List getOrderMaps() => getList("orderMaps", typeof(com.nortetor.cordage.plugins.ordermaps.OrderMap));
        public void setOrderMaps(java.util.List value) => set("orderMaps", value);
        public java.util.List getExportMaps() => getList("exportMaps", typeof(com.nortetor.cordage.tablestorage.ExportOrderMap));
        public void setExportMaps(java.util.List value) => set("exportMaps", value);

        // Order views and the cloud inbox

        public DateFilter getDateFilter() => get<DateFilter>("dateFilter", null);
        public void setDateFilter(DateFilter value) => set("dateFilter", value);
        public java.util.List getOrderViews() => getList("orderViews", typeof(string));
        public void setOrderViews(java.util.List value) => set("orderViews", value);
        public bool isPreventViewFormRefreshingEnabled() => get("preventViewFormRefreshingEnabled", false);
        public void setPreventViewFormRefreshingEnabled(bool value) => set("preventViewFormRefreshingEnabled", value);
        public java.lang.Boolean getReadyCloudShowFba() => get("readyCloudShowFba", java.lang.Boolean.FALSE);
        public void setReadyCloudShowFba(java.lang.Boolean value) => set("readyCloudShowFba", value);
        public java.lang.Boolean getReadyCloudShowReturns() => get("readyCloudShowReturns", java.lang.Boolean.FALSE);
        public void setReadyCloudShowReturns(java.lang.Boolean value) => set("readyCloudShowReturns", value);
        public java.lang.Boolean getReadyCloudShowChildMergedOrders() => get("readyCloudShowChildMergedOrders", java.lang.Boolean.FALSE);
        public void setReadyCloudShowChildMergedOrders(java.lang.Boolean value) => set("readyCloudShowChildMergedOrders", value);
        public string getReadyCloudImportBillingStatuses() => get<string>("readyCloudImportBillingStatuses", null);
        public void setReadyCloudImportBillingStatuses(string value) => set("readyCloudImportBillingStatuses", value);
        public string getReadyCloudImportShippingStatuses() => get<string>("readyCloudImportShippingStatuses", null);
        public void setReadyCloudImportShippingStatuses(string value) => set("readyCloudImportShippingStatuses", value);

        // Reports

        public bool isPackingSlipReportSkippingWithTags() => get("packingSlipReportSkippingWithTags", false);
        public void setPackingSlipReportSkippingWithTags(bool value) => set("packingSlipReportSkippingWithTags", value);
        public java.util.List getPackingSlipReportTags() => getList("packingSlipReportTags", typeof(string));
        public void setPackingSlipReportTags(java.util.List value) => set("packingSlipReportTags", value);
        public bool isPickReportSkippingWithTags() => get("pickReportSkippingWithTags", false);
        public void setPickReportSkippingWithTags(bool value) => set("pickReportSkippingWithTags", value);
        public java.util.List getPickReportTags() => getList("pickReportTags", typeof(string));
        public void setPickReportTags(java.util.List value) => set("pickReportTags", value);
        public bool isShipManifestReportSkippingWithTags() => get("shipManifestReportSkippingWithTags", false);
        public void setShipManifestReportSkippingWithTags(bool value) => set("shipManifestReportSkippingWithTags", value);
        public java.util.List getShipManifestReportTags() => getList("shipManifestReportTags", typeof(string));
        public void setShipManifestReportTags(java.util.List value) => set("shipManifestReportTags", value);

        /// <summary>The last packing slip state of a folder; null when none was kept for it.</summary>
        public FolderDetails getPackingSlipReportStates(string folderKey) => get<FolderDetails>("packingSlipReportStates." + folderKey, null);

        public void setPackingSlipReportStates(string folderKey, string lastOrderedAtString, java.lang.Long lastId)
        {
            set("packingSlipReportStates." + folderKey, new FolderDetails(lastOrderedAtString, lastId));
        }

        // Developer switches, set only in the settings file

        public UserSeverityLevel getUserSeverityLevel() => new UserSeverityLevel(get("userSeverityLevel", 0));
        public java.lang.Boolean isCatFishBallonMode() => get("catFishBallonMode", java.lang.Boolean.FALSE);
        public java.lang.Boolean isGeckoFxTestModeEnabled() => get("geckoFxTestModeEnabled", java.lang.Boolean.FALSE);
        public java.lang.Boolean isAutomationRecipesEnabled() => get("automationRecipesEnabled", java.lang.Boolean.FALSE);

        /// <summary>A label barcode choice, kept under RegistryKey.SETTINGS_FORM_REFERENCE_BARCODE.</summary>
        public sealed class ReferenceBarcodeContent
        {
            public static readonly ReferenceBarcodeContent NONE = new ReferenceBarcodeContent("None");

            private readonly string displayName;

            private ReferenceBarcodeContent(string displayName)
            {
                this.displayName = displayName;
            }

            public static ReferenceBarcodeContent[] values() => new[] { NONE };

            /// <summary>The choice with that display name; null when there is none.</summary>
            public static ReferenceBarcodeContent getByDisplayName(string displayName) => values().FirstOrDefault(v => v.displayName == displayName);

            public string getDisplayName() => displayName;

            public override string ToString() => displayName;
        }
    }
}
