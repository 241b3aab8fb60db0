/*
 * Exposes two FedEx SmartPost box settings, ancillary endorsement and pickup carrier, as bindable
 * strings. Each one is stored through the base class's GetValue and SetValue under a string key
 * and has an IsSet flag and a field description. The endorsement choices are built once per type,
 * not per instance.
 */
using ReadyShipper.Model;
using ReadyShipper.Model.FieldDescriptions;
using ReadyShipper.Utils.Collections;
using ReadyShipper.ViewModels.Inspector.Sections;
using System;
using System.Linq;

namespace ReadyShipper.UserControls.Inspector.FedexSmartPost
{
    public class FedexSmartPostBoxOptionsViewModel : InspectorBoxSectionViewModel
    {
        public string SmartPostAncillaryEndorsement
        {
            get { return this.GetValue<string>("SmartPostAncillaryEndorsement", nameof(SmartPostAncillaryEndorsement)); }
            set
            {
                // The ordinal comparison treats a change of letter case alone as a change. Equal
                // values, including two nulls, return before SetValue, so no change notification
                // is raised for them.
                if (string.Equals(this.SmartPostAncillaryEndorsement, value, StringComparison.Ordinal))
                    return;
                this.SetValue(value, "SmartPostAncillaryEndorsement");
                this.OnPropertyChanged("SmartPostAncillaryEndorsement");
            }
        }

        public bool IsSmartPostAncillaryEndorsementSet
        {
            get { return this.IsSet<string>("IsSmartPostAncillaryEndorsementSet", "IsSmartPostAncillaryEndorsementSet"); }
        }

        /// <summary>
        /// Built once when the type is first used. A leading empty string gives the list a blank
        /// choice, followed by each endorsement's toString in the order values() returns them.
        /// </summary>
        static string[] _smartPostAncillaryEndorsementItems = new[] { string.Empty }.Concat(com.nortetor.cordage.fedex.SmartPostAncillaryEndorsement.values().Select(v => v.toString())).ToArray();

        public string[] SmartPostAncillaryEndorsementItems
        {
            get { return _smartPostAncillaryEndorsementItems; }
        }

        public string SmartPostPickupCarrier
        {
            get { return this.GetValue<string>("SmartPostPickupCarrier", nameof(SmartPostPickupCarrier)); }
            set
            {
                if (string.Equals(this.SmartPostPickupCarrier, value, StringComparison.Ordinal))
                    return;
                this.SetValue(value, "SmartPostPickupCarrier");
                this.OnPropertyChanged("SmartPostPickupCarrier");
            }
        }

        public bool IsSmartPostPickupCarrierSet
        {
            get { return this.IsSet<string>("IsSmartPostPickupCarrierSet", "IsSmartPostPickupCarrierSet"); }
        }

        /// <summary>
        /// Comes from the static FedExFieldDescriptions.Box, not from instance state, so it does
        /// not depend on which boxes are loaded.
        /// </summary>
        public IFieldDescription FdSmartPostAncillaryEndorsement
        {
            get
            {
                return FedExFieldDescriptions.Box.SmartPostAncillaryEndorsement;
            }
        }

        public IFieldDescription FdSmartPostPickupCarrier
        {
            get
            {
                return FedExFieldDescriptions.Box.SmartPostPickupCarrier;
            }
        }

        /// <summary>
        /// Calls the base default constructor, so no box or issue collections are supplied.
        /// </summary>
        public FedexSmartPostBoxOptionsViewModel()
        {
        }

        /// <summary>
        /// Hands the boxes and issue collections to the base class, which the accessors read and
        /// write through.
        /// </summary>
        public FedexSmartPostBoxOptionsViewModel(BulkObservableCollection<Box> boxes, ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
            : base(boxes, issues)
        {
        }
    }
}
