/*
 * Exposes the application's preferences as bindable properties. Each getter reads the object
 * returned by PreferencesProvider.getPreferences() and keeps no local copy. Each setter writes
 * back and raises a change notification only when the value differs. The shipping-profile and
 * ship-from collections are loaded from the preferences with a built-in default entry first, and
 * on every change they write back all entries except that default. Save writes the serialized
 * preferences as text to the path from SetFileName, and Reset drops the shared instance so the
 * next Instance access builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.config;
using com.nortetor.cordage.util.dbtypes;
using java.util;
using ReadyShipper.Model;
using ReadyShipper.Utils;
using ReadyShipper.Utils.PropertyNotifiers;
using ShippingProfile = ReadyShipper.Model.ShippingProfile;

namespace ReadyShipper.Cordage.Settings {
  public class Settings7 : PropertyNotifier {
    /// <summary>
    /// Target file for Save; it stays null until SetFileName is called.
    /// </summary>
    private         string     _filePath;
    private static  Settings7  _instance;

    /// <summary>
    /// Created on first access and again on the first access after Reset.
    /// </summary>
    public static Settings7 Instance => _instance ?? (_instance = new Settings7());

    public bool DontAutoPrint
    {
      // The getter reads noAutoPrint and the setter writes setDontAutoPrint, so both go through
      // the preferences object and nothing is cached here.
      get => PreferencesProvider.getPreferences().noAutoPrint();
      set
      {
        // The early return means setting the current value raises no notification and makes no
        // write.
        if(DontAutoPrint == value) return;
        PreferencesProvider.getPreferences().setDontAutoPrint(value);
        OnPropertyChanged("DontAutoPrint");
      }
    }

    public DBWeight.Unit WeightUnits
    {
      get => PreferencesProvider.getPreferences().getWeightUnits();
      set
      {
        // Equals handles the enum-like unit objects and null. WeightUnitsString is notified as
        // well because it is derived from this value.
        if(Equals(WeightUnits, value)) return;
        PreferencesProvider.getPreferences().setWeightUnits(value);
        OnPropertyChanged("WeightUnitsString");
        OnPropertyChanged("WeightUnits");
      }
    }

    /// <summary>
    /// Computed from LengthUnits on each read, so it relies on the LengthUnits setter to notify
    /// bindings.
    /// </summary>
    public String LengthUnitsString => LengthUnits.getAbbreviation();

    public DBLength.Unit LengthUnits
    {
      get => PreferencesProvider.getPreferences().getLengthUnits();
      set
      {
        if(Equals(LengthUnits, value)) return;
        PreferencesProvider.getPreferences().setLengthUnits(value);
        OnPropertyChanged("LengthUnitsString");
        OnPropertyChanged("LengthUnits");
      }
    }

    public string WeightUnitsString => WeightUnits.getAbbreviation();

    /// <summary>
    /// Read-only; the severity object from the preferences is reduced to an int through toInt.
    /// </summary>
    public int UserSeverityLevel =>
      PreferencesProvider.getPreferences().getUserSeverityLevel().toInt();

    public string CreateOrderPrefix
    {
      get => PreferencesProvider.getPreferences().getCreateOrderPrefix();
      set
      {
        if(Equals(CreateOrderPrefix, value)) return;
        PreferencesProvider.getPreferences().setCreateOrderPrefix(value);
        OnPropertyChanged("CreateOrderPrefix");
      }
    }

    public long CreateOrderNumber
    {
      // Stored as a Java Long wrapper: the getter unwraps it with longValue, and the setter
      // converts the C# long with ToCordageLong.
      get => PreferencesProvider.getPreferences().getCreateOrderNumber().longValue();
      set
      {
        if(CreateOrderNumber == value) return;
        PreferencesProvider.getPreferences().setCreateOrderNumber(value.ToCordageLong());
        OnPropertyChanged("CreateOrderNumber");
      }
    }

    public bool AddBoxWeight
    {
      // The preference holds a boxed Java Boolean, so the getter unwraps it and the setter wraps
      // the bool again.
      get => PreferencesProvider.getPreferences().isOptionsAddBoxWeight().booleanValue();
      set
      {
        if(AddBoxWeight == value) return;
        PreferencesProvider.getPreferences()
                           .setOptionsAddBoxWeight(new java.lang.Boolean(value));
        OnPropertyChanged("AddBoxWeight");
      }
    }

    public bool EnableAddressLabel
    {
      get => PreferencesProvider.getPreferences().isAddressLabelEnabled();
      set
      {
        if(EnableAddressLabel == value) return;
        PreferencesProvider.getPreferences().setAddressLabelEnabled(value);
        OnPropertyChanged("EnableAddressLabel");
      }
    }

    public bool AdvancedAddressValidation
    {
      get => PreferencesProvider.getPreferences().isAdvancedAddressValidation();
      set
      {
        if(AdvancedAddressValidation == value) return;
        PreferencesProvider.getPreferences().setAdvancedAddressValidation(value);
        OnPropertyChanged("AdvancedAddressValidation");
      }
    }

    public string AutoimportFtpUsername
    {
      get => PreferencesProvider.getPreferences().getAutoimportFtpUsername();
      set
      {
        if(Equals(AutoimportFtpUsername, value)) return;
        PreferencesProvider.getPreferences().setAutoimportFtpUsername(value);
        OnPropertyChanged("AutoimportFtpUsername");
      }
    }

    public string AutoimportFtpPassword
    {
      get => PreferencesProvider.getPreferences().getAutoimportFtpPassword();
      set
      {
        if(Equals(AutoimportFtpPassword, value)) return;
        PreferencesProvider.getPreferences().setAutoimportFtpPassword(value);
        OnPropertyChanged("AutoimportFtpPassword");
      }
    }

    public bool AutoimportFtpPassiveMode
    {
      // Boolean.valueOf here and new Boolean elsewhere both store a wrapper holding the same true
      // or false value.
      get => PreferencesProvider.getPreferences().getAutoimportFtpPassiveMode().booleanValue();
      set
      {
        if(AutoimportFtpPassiveMode == value) return;
        PreferencesProvider.getPreferences()
                           .setAutoimportFtpPassiveMode(java.lang.Boolean.valueOf(value));
        OnPropertyChanged("AutoimportFtpPassiveMode");
      }
    }

    public Cordage.NativeDBTypes.NativeDBWeight BoxWeight
    {
      // The preference value is cast to the native weight type on each read, and the setter stores
      // its CordageValue. The comparison uses the native type's Equals.
      get => (Cordage.NativeDBTypes.NativeDBWeight)PreferencesProvider.getPreferences().getOptionsBoxWeight();
      set
      {
        if(Equals(BoxWeight, value)) return;
        PreferencesProvider.getPreferences().setOptionsBoxWeight(value.CordageValue);
        OnPropertyChanged("BoxWeight");
      }
    }

    public bool ImportAsResidental
    {
      get => PreferencesProvider.getPreferences().isImportAsResidentalByDefault().booleanValue();
      set
      {
        if(ImportAsResidental == value) return;
        PreferencesProvider.getPreferences()
                           .setImportAsResidentalByDefault(new java.lang.Boolean(value));
        OnPropertyChanged("ImportAsResidental");
      }
    }

    public bool AutoFillToPhone
    {
      get => PreferencesProvider.getPreferences().isAutoFillPhoneNumber().booleanValue();
      set
      {
        if(AutoFillToPhone == value) return;
        PreferencesProvider.getPreferences().setAutoFillPhoneNumber(new java.lang.Boolean(value));
        OnPropertyChanged("AutoFillToPhone");
      }
    }

    public bool ShowZipAutocorrections
    {
      get => PreferencesProvider.getPreferences().isShowAutomaticZipCodeCorrections().booleanValue();
      set
      {
        if(ShowZipAutocorrections == value) return;
        PreferencesProvider.getPreferences()
                           .setShowAutomaticZipCodeCorrections(new java.lang.Boolean(value));
        OnPropertyChanged("ShowZipAutocorrections");
      }
    }

    public ReferenceDefaultContent ReferenceDefault
    {
      // The first and second reference defaults are separate preferences with their own
      // notifications.
      get => PreferencesProvider.getPreferences().getReferenceDefault();
      set
      {
        if(Equals(ReferenceDefault, value)) return;
        PreferencesProvider.getPreferences().setReferenceDefault(value);
        OnPropertyChanged("ReferenceDefault");
      }
    }

    public ReferenceDefaultContent Reference2Default
    {
      get => PreferencesProvider.getPreferences().getReference2Default();
      set
      {
        if(Equals(Reference2Default, value)) return;
        PreferencesProvider.getPreferences().setReference2Default(value);
        OnPropertyChanged("Reference2Default");
      }
    }

    public com.nortetor.orders.GeneralDescriptionOption BoxDescriptionFillingOption
    {
      get => PreferencesProvider.getPreferences().getBoxDescriptionFillingOption();
      set
      {
        if(Equals(BoxDescriptionFillingOption, value)) return;
        PreferencesProvider.getPreferences().setBoxDescriptionFillingOption(value);
        OnPropertyChanged("BoxDescriptionFillingOption");
      }
    }

    public Cordage.NativeDBTypes.NativeDBString BoxDescriptionFillingCustomValue
    {
      // Read and written the same way as BoxWeight: cast on read, and CordageValue on write.
      get => (Cordage.NativeDBTypes.NativeDBString)PreferencesProvider.getPreferences()
                        .getBoxDescriptionFillingCustomValue();
      set
      {
        if(Equals(BoxDescriptionFillingCustomValue, value)) return;
        PreferencesProvider.getPreferences()
                           .setBoxDescriptionFillingCustomValue(value.CordageValue);
        OnPropertyChanged("BoxDescriptionFillingCustomValue");
      }
    }

    /// <summary>
    /// Read-only. Each read fetches the Java product list and converts it to a List with
    /// ToNativeList.
    /// </summary>
    public List<com.nortetor.cordage.readycloud.Product> DefaultProducts =>
      PreferencesProvider.getPreferences().getDefaultProducts().ToNativeList<com.nortetor.cordage.readycloud.Product>();

    public com.nortetor.orders.DeclaredValueOption DeclaredValueFillingOption
    {
      get => PreferencesProvider.getPreferences().getDeclaredValueFillingOption();
      set
      {
        if(Equals(DeclaredValueFillingOption, value)) return;
        PreferencesProvider.getPreferences().setDeclaredValueFillingOption(value);
        OnPropertyChanged("DeclaredValueFillingOption");
      }
    }

    public Cordage.NativeDBTypes.NativeDBString DefaultContentType
    {
      get => (Cordage.NativeDBTypes.NativeDBString)PreferencesProvider.getPreferences().getDefaultContentType();
      set
      {
        if(Equals(DefaultContentType, value)) return;
        PreferencesProvider.getPreferences().setDefaultContentType(value.CordageValue);
        OnPropertyChanged("DefaultContentType");
      }
    }

    public string DefaultShipVia
    {
      get => PreferencesProvider.getPreferences().getDefaultShipVia();
      set
      {
        if(Equals(DefaultShipVia, value)) return;
        PreferencesProvider.getPreferences().setDefaultShipVia(value);
        OnPropertyChanged("DefaultShipVia");
      }
    }

    public string DefaultShipType
    {
      get => PreferencesProvider.getPreferences().getDefaultShipType();
      set
      {
        if(Equals(DefaultShipType, value)) return;
        PreferencesProvider.getPreferences().setDefaultShipType(value);
        OnPropertyChanged("DefaultShipType");
      }
    }

    /// <summary>
    /// These static flags have no setters and no notifications. They are read straight from the
    /// preferences whenever they are queried.
    /// </summary>
    public static bool IsDeveloperMenuEnabled => PreferencesProvider.getPreferences()
                                                    .isCatFishBallonMode().booleanValue();

    public static bool IsGeckoFxTestModeEnabled => PreferencesProvider.getPreferences()
                                                    .isGeckoFxTestModeEnabled().booleanValue();

    public static bool IsAutomationRecipesMenuEnabled => PreferencesProvider.getPreferences()
                                                           .isAutomationRecipesEnabled().booleanValue();

    public DateFilter DateFilter
    {
      get => PreferencesProvider.getPreferences().getDateFilter();
      set
      {
        if(Equals(DateFilter, value)) return;
        PreferencesProvider.getPreferences().setDateFilter(value);
        OnPropertyChanged("DateFilter");
      }
    }

    public List<string> OrderViews
    {
      // Each read converts the stored Java list with ToNativeList.
      get => PreferencesProvider.getPreferences().getOrderViews().ToNativeList<string>();
      set
      {
        if(Equals(OrderViews, value)) return;
        // A null value is stored as an empty Java ArrayList, so the preference itself is never set
        // to null.
        PreferencesProvider.getPreferences().setOrderViews(value?.ToJavaList() ?? new ArrayList());
        OnPropertyChanged("OrderViews");
      }
    }

    /// <summary>
    /// The carriers and services ("carrier/service") switched off on the Genie Shipping page.
    /// </summary>
    public List<string> GenieDisabledShippers
    {
      get => PreferencesProvider.getPreferences().getGenieDisabledShippers().ToNativeList<string>();
      set
      {
        if(Equals(GenieDisabledShippers, value)) return;
        // As with OrderViews, a null value is stored as an empty Java ArrayList.
        PreferencesProvider.getPreferences().setGenieDisabledShippers(value?.ToJavaList() ?? new ArrayList());
        OnPropertyChanged("GenieDisabledShippers");
      }
    }

    public bool InboxFolderShowFba
    {
      get => PreferencesProvider.getPreferences().getReadyCloudShowFba().booleanValue();
      set
      {
        if(InboxFolderShowFba == value) return;
        PreferencesProvider.getPreferences().setReadyCloudShowFba(java.lang.Boolean.valueOf(value));
        OnPropertyChanged("InboxFolderShowFba");
      }
    }

    public List<string> InboxFolderBillingStatuses
    {
      // The statuses are stored as one comma-joined string. A null stored value reads as an empty
      // list, and "paid,unpaid" reads as ["paid", "unpaid"].
      get => PreferencesProvider.getPreferences().getReadyCloudImportBillingStatuses()?.Split(',').ToList() ?? new List<string>();
      set
      {
        if(Equals(InboxFolderBillingStatuses, value)) return;
        // The setter joins with commas, so ["paid", "unpaid"] is stored as "paid,unpaid". A null
        // list is stored as an empty string.
        PreferencesProvider.getPreferences().setReadyCloudImportBillingStatuses(string.Join(",", value ?? new List<string>()));
        OnPropertyChanged("InboxFolderBillingStatuses");
      }
    }

    public List<string> InboxFolderShippingStatuses
    {
      // Uses the same comma-joined storage as the billing statuses, but under the shipping-status
      // preference.
      get => PreferencesProvider.getPreferences().getReadyCloudImportShippingStatuses()?.Split(',').ToList() ?? new List<string>();
      set
      {
        if(Equals(InboxFolderShippingStatuses, value)) return;
        PreferencesProvider.getPreferences().setReadyCloudImportShippingStatuses(string.Join(",", value ?? new List<string>()));
        OnPropertyChanged("InboxFolderShippingStatuses");
      }
    }

    public bool InboxFolderShowReturns
    {
      get => PreferencesProvider.getPreferences().getReadyCloudShowReturns().booleanValue();
      set
      {
        if(InboxFolderShowReturns == value) return;
        PreferencesProvider.getPreferences().setReadyCloudShowReturns(java.lang.Boolean.valueOf(value));
        OnPropertyChanged("InboxFolderShowReturns");
      }
    }

    public bool InboxFolderShowChildMergedOrders
    {
      get => PreferencesProvider.getPreferences().getReadyCloudShowChildMergedOrders().booleanValue();
      set
      {
        if(InboxFolderShowChildMergedOrders == value) return;
        PreferencesProvider.getPreferences().setReadyCloudShowChildMergedOrders(java.lang.Boolean.valueOf(value));
        OnPropertyChanged("InboxFolderShowChildMergedOrders");
      }
    }

    public string ProductDefaultImportFolder
    {
      get => PreferencesProvider.getPreferences().getProductDefaultImportFolder();
      set
      {
        if(Equals(ProductDefaultImportFolder, value)) return;
        // The write goes through the generic setValue with the PRODUCT_DEFAULT_IMPORT_FOLDER key,
        // while the read uses the dedicated getter.
        PreferencesProvider.getPreferences()
                           .setValue(RegistryKey.PRODUCT_DEFAULT_IMPORT_FOLDER, value);
        OnPropertyChanged("ProductDefaultImportFolder");
      }
    }

    public bool FocusKeyedImportAutomatically
    {
      get => PreferencesProvider.getPreferences().getFocusKeyedImportAutomatically();
      set
      {
        if(FocusKeyedImportAutomatically == value) return;
        PreferencesProvider.getPreferences().setFocusKeyedImportAutomatically(value);
        OnPropertyChanged("FocusKeyedImportAutomatically");
      }
    }

    public bool PreventViewFormRefreshing
    {
      get => PreferencesProvider.getPreferences().isPreventViewFormRefreshingEnabled();
      set
      {
        if(PreventViewFormRefreshing == value) return;
        PreferencesProvider.getPreferences().setPreventViewFormRefreshingEnabled(value);
        OnPropertyChanged("PreventViewFormRefreshing");
      }
    }

    /// <summary>
    /// These report-settings objects are created once for each Settings7 instance and cannot be
    /// replaced.
    /// </summary>
    public PackingSlipReportSettings PackingSlipReport { get; } = new PackingSlipReportSettings();
    public PickReportSettings        PickReport        { get; } = new PickReportSettings();
    public ShipManifestReportSettings        ShipManifestReport        { get; } = new ShipManifestReportSettings();

    /// <summary>
    /// Set in the constructor with a loader. Changes are written back by ShippingProfiles_Changed.
    /// </summary>
    public Settings7ObservableCollection<ShippingProfile> ShippingProfiles { get; }

    public Settings7ObservableCollection<ShipFrom> ShipFromAddresses { get; }

    /// <summary>
    /// Both ship-origin values are read-only and are read live from the preferences.
    /// </summary>
    public bool AlwaysOverrideShipOrigin => PreferencesProvider.getPreferences()
                                                               .alwaysOverrideShipOrigin();

    public com.nortetor.orders.OriginDefinition ActiveShipOrigin =>
      PreferencesProvider.getPreferences().getActiveShipOrigin();

    public Settings7() {
      // Each collection is given a loader that builds its items from the preferences object.
      // The profile list always starts with DefaultShippingProfile.Instance, followed by the
      // stored profiles wrapped in the model ShippingProfile.
      ShippingProfiles = new Settings7ObservableCollection<ShippingProfile>(
        pref => Enumerable.Repeat<ShippingProfile>(DefaultShippingProfile.Instance, 1)
                          .Concat(pref.getShippingProfiles().ToNativeList<com.nortetor.cordage.config.ShippingProfile, ShippingProfile>(profile => new ShippingProfile(profile)))
                          .ToList());
      // Union, unlike the Concat used for profiles, drops any stored address that equals the
      // default entry or an earlier address.
      ShipFromAddresses = new Settings7ObservableCollection<ShipFrom>(
        pref => Enumerable.Repeat<ShipFrom>(DefaultShipFrom.Instance, 1)
                          .Union(pref.getShipFroms().ToNativeList<com.nortetor.orders.ShipFrom, ShipFrom>(address => new ShipFrom(address)))
                          .ToList());
      // Subscribing here ties every later edit of the collections to an immediate write into the
      // preferences.
      ShippingProfiles.Changed += ShippingProfiles_Changed;
      ShipFromAddresses.Changed += ShipFromAddresses_Changed;
    }

    /// <summary>
    /// The DefaultShipFrom entry is filtered out, so it is never persisted. Each remaining address
    /// is converted back through CordageShipFrom and replaces the whole stored list.
    /// </summary>
    private void ShipFromAddresses_Changed(Settings7ObservableCollection<ShipFrom> sender) {
      PreferencesProvider.getPreferences().setShipFroms(ShipFromAddresses.Where(p => !(p is DefaultShipFrom)).ToJavaList<ShipFrom, com.nortetor.orders.ShipFrom>(p => p.CordageShipFrom));
    }

    private void ShippingProfiles_Changed(Settings7ObservableCollection<ShippingProfile> sender) {
      // The same write-back as for addresses. The DefaultShippingProfile entry is left out, and
      // the others are stored as their CordageProfile objects.
      PreferencesProvider.getPreferences().setShippingProfiles(ShippingProfiles.Where(profile => !(profile is DefaultShippingProfile)).ToJavaList<ShippingProfile, com.nortetor.cordage.config.ShippingProfile>(profile => profile.CordageProfile));
    }

    /// <summary>
    /// Must be called before Save, which checks this path first.
    /// </summary>
    public void SetFileName(string filePath) {
      _filePath = filePath;
    }

    public void Save() {
      // The path check sits outside the try, so only failures while serializing or writing are
      // reported through UIDiagnostic.
      _filePath.CheckNotNull("Settings7.json file path not set!");
      try {
        // The serialized bytes are decoded as UTF-8 text. WriteAllText then replaces any existing
        // file at the path.
        byte[] serialized = PreferencesProvider.getPreferences().getSerialized();
        string jsonString = System.Text.Encoding.UTF8.GetString(serialized);
        System.IO.File.WriteAllText(_filePath, jsonString);
      }
      catch(Exception ex) { UIDiagnostic.Error(ex, "Unable to save settings."); }
    }

    /// <summary>
    /// Only the cached reference is cleared. The next Instance access builds a new object, whose
    /// constructor loads the collections again.
    /// </summary>
    public static void Reset() {
      _instance = null;
    }

    public com.nortetor.cordage.config.reports.FolderDetails GetPackingSlipReportStates(string folderKey) {
      // Returns the report state stored under folderKey.
      return PreferencesProvider.getPreferences().getPackingSlipReportStates(folderKey);
    }

    public void SetPackingSlipReportStates(string folderKey, string lastCreatedAtString, long? lastId) {
      // A null lastId is passed on as null. Otherwise it is converted to the Java long type with
      // ToCordageLong.
      PreferencesProvider.getPreferences().setPackingSlipReportStates(folderKey, lastCreatedAtString, lastId.HasValue ? lastId.Value.ToCordageLong() : null);
    }
  }
}
