/*
 * An inspector section view and its view model for EasyPost box options: dry ice weight, hazmat
 * type, and the hazmat choices offered. The view model reads and writes values by name through its
 * InspectorBoxSectionViewModel base, which is built from the selected boxes and the issue
 * collection. Hazmat choices are the ones that every selected box's carrier allows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.easypost.ws;
using com.nortetor.cordage.orders;
using com.nortetor.orders;
using java.lang;
using java.util;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.UserControls.Inspector.CustomControls;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;
using Exception = System.Exception;
using String = System.String;

namespace ReadyShipper.UserControls.Inspector.EasyPost
{
    public partial class EasyPostOrderBoxOptionsView : UserControl
    {
        public EasyPostOrderBoxOptionsView()
        {
            // The view only loads its XAML; all behavior lives in the view model below.
            InitializeComponent();
        }
    }


    public class EasyPostOrderBoxOptionsViewModel : InspectorBoxSectionViewModel
    {
        public EasyPostOrderBoxOptionsViewModel()
        { }

        public EasyPostOrderBoxOptionsViewModel(
            BulkObservableCollection<Box> boxes,
            ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        { }

        public String EasyPostDryIceWeight
        {
            // Reads the stored weight under its name and exposes it as text, or null when nothing
            // is stored.
            get { return GetValue<NativeDBWeight>("EasyPostDryIceWeight", "EasyPostDryIceWeight")?.ToString(); }
            set
            {
                // An ordinal match with the current text returns early, so rebinding the same
                // value neither writes a new NativeDBWeight nor raises PropertyChanged.
                if (String.Equals(EasyPostDryIceWeight, value, System.StringComparison.Ordinal))
                    return;
                // The text is wrapped in a new NativeDBWeight before it is stored, so parsing of
                // the entered text follows that type's rules.
                SetValue(new NativeDBWeight(value), "EasyPostDryIceWeight");
                OnPropertyChanged(nameof(EasyPostDryIceWeight));
            }
        }

        public bool IsEasyPostDryIceWeightSet
        {
            get { return IsSet<NativeDBWeight>("IsEasyPostDryIceWeightSet", "IsEasyPostDryIceWeightSet"); }
        }

        public String EasyPostHazmat
        {
            get { return GetValue<String>("EasyPostHazmat", "EasyPostHazmat"); }
            set
            {
                if (String.Equals(EasyPostHazmat, value, System.StringComparison.Ordinal))
                    return;
                SetValue(value, "EasyPostHazmat");
                OnPropertyChanged(nameof(EasyPostHazmat));
            }
        }

        public bool IsEasyPostHazmatSet
        {
            get { return IsSet<String>("IsEasyPostHazmatSet", "IsEasyPostHazmatSet"); }
        }

        /// <summary>
        /// Recomputed on every read from the current boxes, so the list follows changes to the
        /// selection.
        /// </summary>
        public IEnumerable<String> EasyPostHazmatOptions { get { return GetHazmatOptions(); } }

        private IEnumerable<string> GetHazmatOptions()
        {
            var boxes = GetBoxes().ToList();
            // With no boxes there is nothing to intersect, so no options are offered.
            if (!boxes.Any())
                return Enumerable.Empty<String>();

            var hazmatOptions = GetBoxHazmatOptions(boxes.First().CordageBox);

            foreach (var box in boxes.Skip(1))
            {
                // Keeps only the options that every box allows, so a box allowing {A, B} and
                // another allowing {B, C} leave {B}. Intersect is deferred, so the whole chain
                // runs when the result is enumerated.
                hazmatOptions = hazmatOptions.Intersect(GetBoxHazmatOptions(box.CordageBox));
            }

            return hazmatOptions;
        }

        public static IEnumerable<String> GetBoxHazmatOptions(OrderBox box)
        {
            // The effective ship type's name is mapped to an EasyPost ship type with a null
            // carrier type; a name with no mapping gives UNKNOWN.
            var shipType = EasyPostShipType.byNameAndCarrierType(CoreOrderService.getEffectiveShipType(box.getOrderOrThrow()).ToString(), null);
            if (shipType == EasyPostShipType.UNKNOWN) return Enumerable.Empty<String>();
            // Converts the hazmat types for the ship type's carrier to a native list and projects
            // each to its display name.
            return UtilsHelper.ToNativeList(HazmatType.getHazmatTypes(shipType.getCarrierType()))
                .ConvertAll(p => (string)p.getDisplayName());
        }
    }
}
