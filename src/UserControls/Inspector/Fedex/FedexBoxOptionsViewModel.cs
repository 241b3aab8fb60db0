/*
 * Exposes the FedEx hazardous-material settings of boxes as bindable properties for an inspector
 * section. Actual reading and writing is left to the InspectorBoxSectionViewModel helpers
 * GetValue, SetValue, IsSet and GetOptions. Each setting has three parts: an Fd property pointing
 * at a FedExFieldDescriptions.Box entry, a value property and an Is...Set flag. Pick-list settings
 * also get an Options property built from their field description. Flags and text are read and
 * written as bool and string, while percentage, quantities and activity go through NativeDBLong
 * and are shown as strings.
 */
using System;
using System.Collections.Generic;
using com.nortetor.cordage.orders;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;

namespace ReadyShipper.UserControls.Inspector.Fedex {
	/// <summary>
	/// Declares no fields of its own, so every value lives behind the base class and the only logic
	/// added here is the compare, store and notify pattern in the setters.
	/// </summary>
	public class FedexBoxOptionsViewModel : InspectorBoxSectionViewModel {

		/// <summary>
		/// Adds nothing to the base default constructor; no box or issue collections are supplied
		/// on this path.
		/// </summary>
		public FedexBoxOptionsViewModel() : base() {}
		/// <summary>
		/// Hands the box collection and the issue collection straight to the base constructor
		/// without keeping its own reference to either.
		/// </summary>
		public FedexBoxOptionsViewModel(BulkObservableCollection<Box> boxes, ConcurrentBulkObservableCollection<IssueRootViewModel> issues) : base(boxes, issues) {}

		#region Field Descriptions
		/// <summary>
		/// Each Fd property reads the static description on every access rather than caching it.
		/// FdHazardousPackingGroup and five others are also passed to GetOptions further down to
		/// build the pick-list properties.
		/// </summary>
		public FieldDescription<OrderBox> FdHazardousMaterials => FedExFieldDescriptions.Box.HazardousMaterials;
		public FieldDescription<OrderBox> FdHazardousId => FedExFieldDescriptions.Box.HazardousId;
		public FieldDescription<OrderBox> FdHazardousPackingGroup => FedExFieldDescriptions.Box.HazardousPackingGroup;
		public FieldDescription<OrderBox> FdHazardousPackingInstructions => FedExFieldDescriptions.Box.HazardousPackingInstructions;
		public FieldDescription<OrderBox> FdHazardousCargoAircraftOnly => FedExFieldDescriptions.Box.HazardousCargoAircraftOnly;
		public FieldDescription<OrderBox> FdHazardousReportableQuantity => FedExFieldDescriptions.Box.HazardousReportableQuantity;
		public FieldDescription<OrderBox> FdHazardousProperShippingName => FedExFieldDescriptions.Box.HazardousProperShippingName;
		public FieldDescription<OrderBox> FdHazardousTechnicalName => FedExFieldDescriptions.Box.HazardousTechnicalName;
		public FieldDescription<OrderBox> FdHazardousPercentage => FedExFieldDescriptions.Box.HazardousPercentage;
		public FieldDescription<OrderBox> FdHazardousHazardClass => FedExFieldDescriptions.Box.HazardousHazardClass;
		public FieldDescription<OrderBox> FdHazardousSubsidiaryClasses => FedExFieldDescriptions.Box.HazardousSubsidiaryClasses;
		public FieldDescription<OrderBox> FdHazardousLabelText => FedExFieldDescriptions.Box.HazardousLabelText;
		public FieldDescription<OrderBox> FdHazardousIncludeSpecialProvisions => FedExFieldDescriptions.Box.HazardousIncludeSpecialProvisions;
		public FieldDescription<OrderBox> FdHazardousAuthorization => FedExFieldDescriptions.Box.HazardousAuthorization;
		public FieldDescription<OrderBox> FdHazardousQuantityAmount => FedExFieldDescriptions.Box.HazardousQuantityAmount;
		public FieldDescription<OrderBox> FdHazardousQuantityUnits => FedExFieldDescriptions.Box.HazardousQuantityUnits;
		public FieldDescription<OrderBox> FdHazardousQuantityType => FedExFieldDescriptions.Box.HazardousQuantityType;
		public FieldDescription<OrderBox> FdHazardousInnerQuantityAmount => FedExFieldDescriptions.Box.HazardousInnerQuantityAmount;
		public FieldDescription<OrderBox> FdHazardousInnerQuantityUnits => FedExFieldDescriptions.Box.HazardousInnerQuantityUnits;
		public FieldDescription<OrderBox> FdHazardousInnerQuantityType => FedExFieldDescriptions.Box.HazardousInnerQuantityType;
		public FieldDescription<OrderBox> FdHazardousLabelTextOptionType => FedExFieldDescriptions.Box.HazardousLabelTextOptionType;
		public FieldDescription<OrderBox> FdHazardousCustomerSuppliedLabelText => FedExFieldDescriptions.Box.HazardousCustomerSuppliedLabelText;
		public FieldDescription<OrderBox> FdHazardousRadionuclide => FedExFieldDescriptions.Box.HazardousRadionuclide;
		public FieldDescription<OrderBox> FdHazardousRadionuclideActivity => FedExFieldDescriptions.Box.HazardousRadionuclideActivity;
		public FieldDescription<OrderBox> FdHazardousRadioactivityUnitOfMeasure => FedExFieldDescriptions.Box.HazardousRadioactivityUnitOfMeasure;
		public FieldDescription<OrderBox> FdHazardousRadionuclideExceptedPackagingIsReportableQuantity => FedExFieldDescriptions.Box.HazardousRadionuclideExceptedPackagingIsReportableQuantity;
		public FieldDescription<OrderBox> FdHazardousRadionuclidePhysicalForm => FedExFieldDescriptions.Box.HazardousRadionuclidePhysicalForm;
		public FieldDescription<OrderBox> FdHazardousRadionuclideChemicalForm => FedExFieldDescriptions.Box.HazardousRadionuclideChemicalForm;
		public FieldDescription<OrderBox> FdHazardousEmergencyContactNumber => FedExFieldDescriptions.Box.HazardousEmergencyContactNumber;
		public FieldDescription<OrderBox> FdHazardousOfferor => FedExFieldDescriptions.Box.HazardousOfferor;
		#endregion Field Descriptions

		#region Properties
		/// <summary>
		/// Every value property below follows this setter pattern. It compares against the current
		/// getter result and returns early when equal, so neither SetValue nor PropertyChanged
		/// runs. Otherwise it stores the value and then notifies. Storing first means a listener
		/// that reads the property during the event sees the new value. Example: assigning true
		/// while the getter already yields true does nothing.
		/// </summary>
		public bool HazardousMaterials {
			get => GetValue<bool>(); set {
				if (HazardousMaterials == value) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousMaterials));
			}
		}
		/// <summary>
		/// Set-ness is checked with IsSet&lt;bool?&gt; while the value is read with
		/// GetValue&lt;bool&gt;. The other bool flags below use the same pairing.
		/// </summary>
		public bool IsHazardousMaterialsSet => IsSet<bool?>();

		/// <summary>
		/// First of the text settings; each one uses the same early-return, SetValue,
		/// OnPropertyChanged order as HazardousMaterials.
		/// </summary>
		public string HazardousId {
			get => GetValue<string>(); set {
				// Ordinal comparison is case-sensitive and culture-insensitive, so changing "abc"
				// to "ABC" counts as a change and is stored. Two nulls compare equal, so assigning
				// null to an already null value is a no-op.
				if (string.Equals(HazardousId, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousId));
			}
		}
		/// <summary>
		/// The Is...Set flags are computed on each read. No setter here raises a notification for
		/// them, since the setters only pass their own property name to OnPropertyChanged.
		/// </summary>
		public bool IsHazardousIdSet => IsSet<string>();

		public string HazardousPackingInstructions {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousPackingInstructions, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousPackingInstructions));
			}
		}
		public bool IsHazardousPackingInstructionsSet => IsSet<string>();

		public string HazardousProperShippingName {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousProperShippingName, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousProperShippingName));
			}
		}
		public bool IsHazardousProperShippingNameSet => IsSet<string>();

		public string HazardousTechnicalName {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousTechnicalName, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousTechnicalName));
			}
		}
		public bool IsHazardousTechnicalNameSet => IsSet<string>();

		public string HazardousHazardClass {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousHazardClass, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousHazardClass));
			}
		}
		public bool IsHazardousHazardClassSet => IsSet<string>();

		public string HazardousSubsidiaryClasses {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousSubsidiaryClasses, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousSubsidiaryClasses));
			}
		}
		public bool IsHazardousSubsidiaryClassesSet => IsSet<string>();

		public string HazardousLabelText {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousLabelText, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousLabelText));
			}
		}
		public bool IsHazardousLabelTextSet => IsSet<string>();

		public string HazardousAuthorization {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousAuthorization, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousAuthorization));
			}
		}
		public bool IsHazardousAuthorizationSet => IsSet<string>();

		public string HazardousQuantityUnits {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousQuantityUnits, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousQuantityUnits));
			}
		}
		public bool IsHazardousQuantityUnitsSet => IsSet<string>();

		public string HazardousInnerQuantityUnits {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousInnerQuantityUnits, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousInnerQuantityUnits));
			}
		}
		public bool IsHazardousInnerQuantityUnitsSet => IsSet<string>();

		public string HazardousRadionuclide {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousRadionuclide, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousRadionuclide));
			}
		}
		public bool IsHazardousRadionuclideSet => IsSet<string>();

		public string HazardousRadionuclideChemicalForm {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousRadionuclideChemicalForm, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousRadionuclideChemicalForm));
			}
		}
		public bool IsHazardousRadionuclideChemicalFormSet => IsSet<string>();

		public string HazardousEmergencyContactNumber {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousEmergencyContactNumber, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousEmergencyContactNumber));
			}
		}
		public bool IsHazardousEmergencyContactNumberSet => IsSet<string>();

		public string HazardousOfferor {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousOfferor, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousOfferor));
			}
		}
		public bool IsHazardousOfferorSet => IsSet<string>();

		/// <summary>
		/// First of the settings that also expose a pick list; the value itself is still plain text
		/// compared ordinally.
		/// </summary>
		public string HazardousPackingGroup {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousPackingGroup, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousPackingGroup));
			}
		}
		public bool IsHazardousPackingGroupSet => IsSet<string>();
		/// <summary>
		/// The option list is fetched from the base through the field description on every read. No
		/// setter in this class raises a change notification for this name.
		/// </summary>
		public IEnumerable<string> HazardousPackingGroupOptions => GetOptions(FdHazardousPackingGroup);

		public string HazardousQuantityType {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousQuantityType, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousQuantityType));
			}
		}
		public bool IsHazardousQuantityTypeSet => IsSet<string>();
		public IEnumerable<string> HazardousQuantityTypeOptions => GetOptions(FdHazardousQuantityType);

		public string HazardousInnerQuantityType {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousInnerQuantityType, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousInnerQuantityType));
			}
		}
		public bool IsHazardousInnerQuantityTypeSet => IsSet<string>();
		public IEnumerable<string> HazardousInnerQuantityTypeOptions => GetOptions(FdHazardousInnerQuantityType);

		/// <summary>
		/// The value chosen here comes from HazardousLabelTextOptionTypeOptions, but this setter
		/// does not touch HazardousLabelText or HazardousCustomerSuppliedLabelText. Those stay
		/// independent properties.
		/// </summary>
		public string HazardousLabelTextOptionType {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousLabelTextOptionType, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousLabelTextOptionType));
			}
		}
		public bool IsHazardousLabelTextOptionTypeSet => IsSet<string>();
		public IEnumerable<string> HazardousLabelTextOptionTypeOptions => GetOptions(FdHazardousLabelTextOptionType);

		public string HazardousRadioactivityUnitOfMeasure {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousRadioactivityUnitOfMeasure, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousRadioactivityUnitOfMeasure));
			}
		}
		public bool IsHazardousRadioactivityUnitOfMeasureSet => IsSet<string>();
		public IEnumerable<string> HazardousRadioactivityUnitOfMeasureOptions => GetOptions(FdHazardousRadioactivityUnitOfMeasure);

		public string HazardousRadionuclidePhysicalForm {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousRadionuclidePhysicalForm, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousRadionuclidePhysicalForm));
			}
		}
		public bool IsHazardousRadionuclidePhysicalFormSet => IsSet<string>();
		public IEnumerable<string> HazardousRadionuclidePhysicalFormOptions => GetOptions(FdHazardousRadionuclidePhysicalForm);

		public string HazardousCustomerSuppliedLabelText {
			get => GetValue<string>(); set {
				if (string.Equals(HazardousCustomerSuppliedLabelText, value, StringComparison.Ordinal)) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousCustomerSuppliedLabelText));
			}
		}
		public bool IsHazardousCustomerSuppliedLabelTextSet => IsSet<string>();

		/// <summary>
		/// Same early-return pattern as HazardousMaterials; with a non-nullable bool the check is a
		/// plain equality test.
		/// </summary>
		public bool HazardousCargoAircraftOnly {
			get => GetValue<bool>(); set {
				if (HazardousCargoAircraftOnly == value) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousCargoAircraftOnly));
			}
		}
		public bool IsHazardousCargoAircraftOnlySet => IsSet<bool?>();

		public bool HazardousReportableQuantity {
			get => GetValue<bool>(); set {
				if (HazardousReportableQuantity == value) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousReportableQuantity));
			}
		}
		public bool IsHazardousReportableQuantitySet => IsSet<bool?>();

		public bool HazardousRadionuclideExceptedPackagingIsReportableQuantity {
			get => GetValue<bool>(); set {
				if (HazardousRadionuclideExceptedPackagingIsReportableQuantity == value) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousRadionuclideExceptedPackagingIsReportableQuantity));
			}
		}
		public bool IsHazardousRadionuclideExceptedPackagingIsReportableQuantitySet => IsSet<bool?>();

		/// <summary>
		/// Last of the bool flags, again paired with an IsSet&lt;bool?&gt; check.
		/// </summary>
		public bool HazardousIncludeSpecialProvisions {
			get => GetValue<bool>(); set {
				if (HazardousIncludeSpecialProvisions == value) return;
				SetValue(value);
				OnPropertyChanged(nameof(HazardousIncludeSpecialProvisions));
			}
		}
		public bool IsHazardousIncludeSpecialProvisionsSet => IsSet<bool?>();

		/// <summary>
		/// Numeric settings are exposed as text. The getter converts the NativeDBLong from GetValue
		/// with ToString, and the null-conditional operator turns a null result into a null string.
		/// The setter wraps the incoming string in a new NativeDBLong.
		/// </summary>
		public string HazardousPercentage {
			get => GetValue<NativeDBLong>()?.ToString(); set {
				// The early-return check compares text, not numbers, against the getter's ToString
				// output. Input written differently from that output therefore goes on to SetValue
				// even if it denotes the same number.
				if (string.Equals(HazardousPercentage, value, StringComparison.Ordinal)) return;
				// A fresh NativeDBLong is built from the raw string on every accepted change,
				// including a null or empty string. What it holds for such input is decided inside
				// NativeDBLong.
				SetValue(new NativeDBLong(value));
				OnPropertyChanged(nameof(HazardousPercentage));
			}
		}
		/// <summary>
		/// Checks set-ness against the stored NativeDBLong type rather than the string the property
		/// exposes.
		/// </summary>
		public bool IsHazardousPercentageSet => IsSet<NativeDBLong>();

		/// <summary>
		/// Same text-over-NativeDBLong pattern as HazardousPercentage. The companion units and type
		/// for this amount are separate string properties that are stored and notified on their
		/// own.
		/// </summary>
		public string HazardousQuantityAmount {
			get => GetValue<NativeDBLong>()?.ToString(); set {
				if (string.Equals(HazardousQuantityAmount, value, StringComparison.Ordinal)) return;
				SetValue(new NativeDBLong(value));
				OnPropertyChanged(nameof(HazardousQuantityAmount));
			}
		}
		public bool IsHazardousQuantityAmountSet => IsSet<NativeDBLong>();

		/// <summary>
		/// Inner counterpart of HazardousQuantityAmount with the identical conversion. Its units
		/// and type properties are likewise set independently.
		/// </summary>
		public string HazardousInnerQuantityAmount {
			get => GetValue<NativeDBLong>()?.ToString(); set {
				if (string.Equals(HazardousInnerQuantityAmount, value, StringComparison.Ordinal)) return;
				SetValue(new NativeDBLong(value));
				OnPropertyChanged(nameof(HazardousInnerQuantityAmount));
			}
		}
		public bool IsHazardousInnerQuantityAmountSet => IsSet<NativeDBLong>();

		/// <summary>
		/// Same text-over-NativeDBLong pattern, paired with the HazardousRadioactivityUnitOfMeasure
		/// pick list for its unit. Changing the unit does not alter the stored number.
		/// </summary>
		public string HazardousRadionuclideActivity {
			get => GetValue<NativeDBLong>()?.ToString(); set {
				if (string.Equals(HazardousRadionuclideActivity, value, StringComparison.Ordinal)) return;
				SetValue(new NativeDBLong(value));
				OnPropertyChanged(nameof(HazardousRadionuclideActivity));
			}
		}
		/// <summary>
		/// Like the other numeric flags, this checks the NativeDBLong type, matching what the
		/// getter and setter pass to GetValue and SetValue.
		/// </summary>
		public bool IsHazardousRadionuclideActivitySet => IsSet<NativeDBLong>();
		#endregion Properties
	}
}
