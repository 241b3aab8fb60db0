/*
 * Holds an editable insurance claim for one shipped box and sends it to the InsureShield provider.
 * Load swaps in a box and builds claim data for it, or a blank CreateClaim when the box is empty,
 * then signals a change with a null property name. The editable properties read from and write to
 * the claim-details object inside that data, and each setter raises its own notification only when
 * the value differs. Validate fills Issues and reports success, and CreateUpsInsureShieldClaim (or
 * its async wrapper) submits the core fields plus a map of optional text fields. Static helpers
 * ask the same provider whether creation or status checks apply to an order, and build a per-box
 * status report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Cordage;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Insurance.InsureShield.Issues;
using cordage = com.nortetor.cordage.insurance.insureshield;
using data = com.nortetor.cordage.insurance.insureshield.ws;
using ExtensionMethods = ikvm.extensions.ExtensionMethods;
using InsureShieldService = com.nortetor.cordage.insurance.insureshield.InsureShieldService;
using static ReadyShipper.CordageExtensions;
using CoreOrderBoxService = com.nortetor.orders.CoreOrderBoxService;
using static ReadyShipper.UtilsHelper;
using StringComparison = System.StringComparison;
using Task = System.Threading.Tasks.Task;

namespace ReadyShipper.ViewModels.Insurance.InsureShield
{
    /// <summary>
    /// Change notification comes from PropertyNotifier; every setter compares against the current
    /// getter value first, so an unchanged value raises no event.
    /// </summary>
    public class ClaimViewModel : PropertyNotifier
    {
        /// <summary>
        /// Replaced by Load; this initial instance only gives the getters and MaxQuantity an object
        /// to read before Load runs.
        /// </summary>
        private Box _box = new Box();
        /// <summary>
        /// Backs nearly every property through getClaimDetails(); each access uses ?. so that,
        /// without a details object, getters fall back to null or a default and setters store
        /// nothing.
        /// </summary>
        private data.CreateClaim _data = new data.CreateClaim();

        /// <summary>
        /// Validate clears this before each run, so it holds only the failures of the latest call;
        /// Load does not touch it.
        /// </summary>
        public ClaimIssuesViewModel Issues { get; } = new ClaimIssuesViewModel();

        /// <summary>
        /// Null when the loaded box has no order.
        /// </summary>
        public string OrderNumber => this._box.GetOrder()?.OrderNumber;

        /// <summary>
        /// Read-only, since it comes from the claim data built in Load; null when there are no
        /// claim details.
        /// </summary>
        public string TrackingNumber => this._data.getClaimDetails()?.getTrackingNumber().toString(null);

        /// <summary>
        /// Converted from the claim's date type to a nullable DateTime; null without claim details.
        /// </summary>
        public DateTime? ShipDate => this._data.getClaimDetails()?.getShipDate().ToNativeNullableDateTime();

        public DateTime? LossDate
        {
            get => this._data.getClaimDetails()?.getLossDate().ToNativeNullableDateTime();
            set
            {
                // Nullable.Equals treats two nulls as equal, so clearing an already empty date
                // raises no event.
                if (Nullable.Equals(this.LossDate, value))
                {
                    return;
                }

                // A null value still produces a DBDate, built from a null Joda date. The
                // notification below fires after the ?. call, so it fires even when no details
                // exist to hold the value.
                this._data.getClaimDetails()?.setLossDate(com.nortetor.cordage.util.dbtypes.DBDate.of(value?.ToJodaDateTime()));
                this.OnPropertyChanged();
            }
        }

        public data.LossCause LossCause
        {
            // The ?? covers both a missing details object and an unset cause, so DELAY is shown in
            // either case.
            get => this._data.getClaimDetails()?.getLossCause() ?? data.LossCause.DELAY;
            set
            {
                // object.Equals compares the enum instances, so selecting the shown default DELAY
                // when none is stored changes nothing and raises no event.
                if (Equals(this.LossCause, value))
                {
                    return;
                }

                this._data.getClaimDetails()?.setLossCause(value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Feeds a selector: each entry pairs a cause with the text its getDescription selector
        /// yields. The list is built once per view model and never changes.
        /// </summary>
        public IEnumerable<KeyValuePair<data.LossCause, string>> LossCauseTypes { get; } =
            new List<KeyValuePair<data.LossCause, string>>
            {
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.ABANDONMENT, k => k.getDescription()),
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.AIRPLANE_CRASH, k => k.getDescription()),
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.DAMAGE, k => k.getDescription()),
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.DELAY, k => k.getDescription()),
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.LOSS, k => k.getDescription()),
                GenerateKeyValuePair<data.LossCause, string>(data.LossCause.MISSING, k => k.getDescription())
            };

        public data.CommodityType Commodity
        {
            // Falls back to MISCELLANEOUS_OTHER, which is also in CommodityTypes, so a bound
            // selector always has a matching entry to show.
            get => this._data.getClaimDetails()?.getCommodity() ?? data.CommodityType.MISCELLANEOUS_OTHER;
            set
            {
                if (Equals(this.Commodity, value))
                {
                    return;
                }

                this._data.getClaimDetails()?.setCommodity(value);
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Choices for Commodity, each paired with the text its getDescription selector yields;
        /// built once per view model and fixed afterwards.
        /// </summary>
        public IEnumerable<KeyValuePair<data.CommodityType, string>> CommodityTypes { get; } =
            new List<KeyValuePair<data.CommodityType, string>>
            {
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.AGRICULTURAL_MACHINERY_PARTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.APPAREL, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.APPLIANCES_SMALL_TOASTER_BLENDER,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.ART_ORIGINALS, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.AUDIO_EQUIPMENT, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.AUTO_MACHINERY,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BAGS_PAINT, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BASKETS_WICKERWARE,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BATTERIES_COMMERCIAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BEDDING_BLANKETS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BEVERAGES_ALCOHOLIC,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BEVERAGES_NON_ALCOHOLIC,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BICYCLES, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.BOATS, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CABLES_AUDIO, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CELL_PHONES, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CERAMIC_PORCELAIN,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CHEMICALS_FERTILIZERS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CLOCKS_WATCHES,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COLLECTIBLE_ANTIQUES,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COMMERCIAL_ELECTRONICS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COMPUTER_CHIPS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COMPUTER_SERVERS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COMPUTERS_PERSONAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CONSTRUCTION_EQUIPMENT,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.CONSUMER_ELECTRONICS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COOKING_UTENSILS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.COSMETICS_HAIR,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.DENTAL_EQUIPMENT,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.ELECTRONIC_COMPONENTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.ELECTRONIC_MEASURING,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.FERTILIZERS_FODDER,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.FOOD_NONPERISHABLE,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.FOOTWEAR, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.FURNITURE_DISPLAYS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.FURNITURE_DISPLAYS_SHELVING,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.GIFTS_NOVELTIES,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.GUNS_AMMUNITION,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.HARDWARE_TOOLS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.HATS_CAPS, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.HEATING_VENTILATION,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.HOME_TEXTILES,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.HOUSEHOLD_ITEMS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.INK_OFFICE, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.JEWELRY_COSTUME,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.JEWELRY_DESIGNER,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.LAWN_GARDEN,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.LEATHER_HARNESS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.LIGHTING_EQUIPMENT,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.LUGGAGE_BAGS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.LUMBER_PLYWOOD,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MACHINERY_PARTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MEDICAL_EQUIPMENT_ELECTRICAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MEDICAL_EQUIPMENT_NONELECTRICAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.METAL_ALUMINUM,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MISCELLANEOUS_OTHER,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MISCELLANEOUS_PERSONAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MOTORCYCLES_BOXED,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.MUSICAL_INSTRUMENTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.OFFICE_EQUIPMENT,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PACKAGING_MATERIAL,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PAPER_PRODUCTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PERFUME, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PERISHABLES_FRUITS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PHARMACEUTICALS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PIPES_CAST, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.PRINTED_MATTER,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.ROPE_CORDAGE, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.RUBBER_RINGS, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.RUGS_CARPET, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.SEWING_MACHINES,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.SILVERWARE, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.SPORTING_GOODS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.STONE_PRODUCTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.SURGICAL_DRESSINGS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.TEA_SPICES, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.TEXTILES_SILK,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.TIRES, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.TOBACCO_PRODUCTS,
                    k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.TOYS_GAMES, k => k.getDescription()),
                GenerateKeyValuePair<data.CommodityType, string>(data.CommodityType.WALL_PAPER, k => k.getDescription())
            };

        /// <summary>
        /// Upper bound for Quantity in Validate and in the tooltip; read from the current box each
        /// time, so it follows Load.
        /// </summary>
        public int MaxQuantity => this._box.CordageBox.getItemQuantityCount();

        /// <summary>
        /// Recomputed on each read; after Load the null-name notification lets bindings pick up the
        /// new maximum.
        /// </summary>
        public string QuantityToolip => $"Indicates quantity. Value must be between 1 and {this.MaxQuantity}.";

        public string Quantity
        {
            // Without claim details this is null, which Validate reads as 0.
            get => this._data.getClaimDetails()?.getQuantity().toString("");
            set
            {
                // Ordinal comparison against the text the getter would return, so re-entering the
                // same digits raises no event.
                if (String.Equals(this.Quantity, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Text that does not parse as an int is not stored. The getter then keeps
                // returning the previous quantity, and the notification below still fires. For
                // example, typing "3a" over "2" leaves "2" stored.
                if (Int32.TryParse(value, out var quantity))
                {
                    // The parsed number is stored as a DBString, so the getter returns its text
                    // form, such as "3".
                    this._data.getClaimDetails()?.setQuantity(com.nortetor.cordage.util.dbtypes.DBString.of(quantity));
                }

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The box's effective insured value as text, for the tooltip only; Validate recomputes it
        /// as money for the numeric comparison.
        /// </summary>
        public string MaxMerchandiseAmount => CoreOrderBoxService.getEffectiveInsuredValue(this._box.CordageBox).toString();

        public string MerchandiseAmountTooltip =>
            $"Indicates the Insured Value of the shipment. Value must be between 1.00 USD and {this.MaxMerchandiseAmount}.";

        public string MerchandiseAmount
        {
            // Text of the stored money value; null without claim details.
            get => this._data.getClaimDetails()?.getMerchandiseAmount().toString(null);
            set
            {
                if (String.Equals(this.MerchandiseAmount, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The text is parsed into money; only a result that reports isSet() replaces the
                // stored amount, so unparsable input leaves the previous amount in place while
                // still notifying.
                var amount = com.nortetor.cordage.util.dbtypes.DBMoney.of(value);
                if (amount.isSet())
                {
                    this._data.getClaimDetails()?.setMerchandiseAmount(amount);
                }

                this.OnPropertyChanged();
            }
        }

        public string MerchandiseDescription
        {
            // Validate requires this to hold non-whitespace text, and CollectAdditionalData sends
            // it only in that case.
            get => this._data.getClaimDetails()?.getMerchandiseDescription().toString(null);
            set
            {
                if (String.Equals(this.MerchandiseDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._data.getClaimDetails()?.setMerchandiseDescription(com.nortetor.cordage.util.dbtypes.DBString.of(value));
                this.OnPropertyChanged();
            }
        }

        public string DamageDescription
        {
            // Not checked by Validate; sent with the claim only when it holds non-whitespace text.
            get => this._data.getClaimDetails()?.getDamageDescription().toString(null);
            set
            {
                if (String.Equals(this.DamageDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._data.getClaimDetails()?.setDamageDescription(com.nortetor.cordage.util.dbtypes.DBString.of(value));
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Three states: null when there are no claim details or the stored DBBoolean is unset,
        /// otherwise its boolean value.
        /// </summary>
        public bool? Repairable
        {
            get
            {
                var repairable = this._data.getClaimDetails()?.getRepairable();
                // The null check covers a missing details object; isSet() covers a stored value
                // that is present but empty.
                if (repairable == null || !repairable.isSet())
                {
                    return null;
                }

                return repairable.booleanValue();
            }
            set
            {
                if (Nullable.Equals(this.Repairable, value))
                {
                    return;
                }

                // Setting null stores DBBoolean.UNSET rather than a null reference, which the
                // getter maps back to null.
                this._data.getClaimDetails()?.setRepairable(value == null
                    ? com.nortetor.cordage.util.dbtypes.DBBoolean.UNSET
                    : com.nortetor.cordage.util.dbtypes.DBBoolean.of(value.Value));
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read-only amount from the claim data; null without claim details.
        /// </summary>
        public string ShippingAmount => this._data.getClaimDetails()?.getShippingAmount().toString(null);

        /// <summary>
        /// Optional; sent as USER_NOTES only when it holds non-whitespace text.
        /// </summary>
        public string AdditionalNotes
        {
            get => this._data.getClaimDetails()?.getAdditionalNotes().toString(null);
            set
            {
                if (String.Equals(this.AdditionalNotes, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._data.getClaimDetails()?.setAdditionalNotes(com.nortetor.cordage.util.dbtypes.DBString.of(value));
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs every check rather than stopping at the first failure, so Issues lists all problems
        /// at once. It returns true only when no issue was added. Loss cause, commodity, damage
        /// description and repairable are not checked here.
        /// </summary>
        public bool Validate()
        {
            this.Issues.CleanIssues();

            if (this.LossDate == null)
            {
                this.Issues.AddIssue(ClaimIssueType.LossDate);
            }

            if (String.IsNullOrWhiteSpace(this.MerchandiseDescription))
            {
                this.Issues.AddIssue(ClaimIssueType.MerchandiseDescription);
            }

            // The TryParse result is ignored. A null or unparsable Quantity leaves quantity at 0,
            // which passes the range check below. With MaxQuantity 5, "7" and "-1" add an issue,
            // while "0" and "5" do not.
            Int32.TryParse(this.Quantity, out var quantity);
            if (quantity < 0 || quantity > this.MaxQuantity)
            {
                this.Issues.AddIssue(ClaimIssueType.Quantity);
            }

            // Recomputed from the box, not taken from the MaxMerchandiseAmount text, so the
            // comparison below is numeric.
            var maxAmount = CoreOrderBoxService.getEffectiveInsuredValue(this._box.CordageBox);
            var merchandise = com.nortetor.cordage.util.dbtypes.DBMoney.of(this.MerchandiseAmount);
            var merchandiseValue = merchandise.getAmount().doubleValue(0);
            // Three failures share one issue: a currency other than USD (case ignored), an amount
            // of zero or less, or an amount above the insured value. With an insured value of 100,
            // an amount of 100 passes and 100.01 fails. The comparison is done in doubles and does
            // not check the insured value's own currency.
            if (!ExtensionMethods.equalsIgnoreCase(merchandise.getCurrency(), "USD") ||
                merchandiseValue <= 0 || merchandiseValue > maxAmount.getAmount().doubleValue(0))
            {
                this.Issues.AddIssue(ClaimIssueType.MerchandiseAmount);
            }

            // HasIssues covers only what this run added, because the list was cleared at the
            // start.
            return !this.Issues.HasIssues;
        }

        /// <summary>
        /// False for an empty order or when no InsureShield provider is available; otherwise the
        /// provider decides for the order.
        /// </summary>
        public static bool IsClaimCreationAvailable(Order order)
        {
            if (order.IsEmpty)
            {
                return false;
            }

            return CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider()
                       ?.isClaimCreationAvailable(order.CordageOrder) ?? false;
        }

        /// <summary>
        /// Must run before the claim properties carry data for a box. An empty box gets a blank
        /// CreateClaim and the service is not called for it.
        /// </summary>
        public void Load(Box box)
        {
            this._box = box;
            this._data = box.IsEmpty ? new data.CreateClaim() : InsureShieldService.createClaimData(box.CordageBox);
            // A null property name tells listeners that every property may have changed (the
            // INotifyPropertyChanged convention), since all getters now read the new box and data.
            this.OnPropertyChanged(null);
        }

        /// <summary>
        /// Sends the claim synchronously and returns the provider's answer. It returns false,
        /// without contacting the provider, when there is no provider, the box is empty, or the
        /// data has no details. Validate is not called here; values are sent as they stand.
        /// </summary>
        public bool CreateUpsInsureShieldClaim()
        {
            var provider = CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider();
            var details = this._data.getClaimDetails();
            if (provider == null || this._box.IsEmpty || details == null)
            {
                return false;
            }

            // Loss date, cause and commodity go as arguments straight from the details object. The
            // optional text fields go as a Java HashMap converted from CollectAdditionalData.
            return provider.createClaim(
                this._box.CordageBox,
                this._data.getPolicyNumber(),
                details.getLossDate(),
                details.getLossCause(),
                details.getCommodity(),
                this.CollectAdditionalData().ToJavaHashMap());
        }

        /// <summary>
        /// Runs the blocking submission on a thread-pool thread so the caller can await it; an
        /// exception thrown there surfaces at the await.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CreateUpsInsureShieldClaimAsync()
        {
            var result = await Task.Run(() => this.CreateUpsInsureShieldClaim());
            return result;
        }

        /// <summary>
        /// Builds the optional part of the claim. Blank text fields and an unset Repairable are
        /// left out entirely rather than sent empty. Each key is added at most once, so
        /// Dictionary.Add cannot hit a duplicate.
        /// </summary>
        private Dictionary<cordage.ClaimDataKey, string> CollectAdditionalData()
        {
            var result = new Dictionary<cordage.ClaimDataKey, string>();

            if (!String.IsNullOrWhiteSpace(this.MerchandiseDescription))
            {
                result.Add(cordage.ClaimDataKey.MERCHANDISE_DESCRIPTION, this.MerchandiseDescription);
            }

            if (!String.IsNullOrWhiteSpace(this.DamageDescription))
            {
                result.Add(cordage.ClaimDataKey.DAMAGE_DESCRIPTION, this.DamageDescription);
            }

            if (this.Repairable != null)
            {
                // bool.ToString yields "True" or "False".
                result.Add(cordage.ClaimDataKey.IS_REPAIRABLE, this.Repairable.Value.ToString());
            }

            if (!String.IsNullOrWhiteSpace(this.AdditionalNotes))
            {
                result.Add(cordage.ClaimDataKey.USER_NOTES, this.AdditionalNotes);
            }

            return result;
        }

        /// <summary>
        /// Same pattern as IsClaimCreationAvailable: false for an empty order or with no provider,
        /// otherwise the provider decides.
        /// </summary>
        public static bool IsClaimStatusVerificationAvailable(Order order)
        {
            if (order.IsEmpty)
            {
                return false;
            }

            return CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider()
                       ?.isClaimStatusVerificationAvailable(order.CordageOrder) ?? false;
        }

        /// <summary>
        /// Returns null when no provider is available. Otherwise it checks every box of the order
        /// and returns one status text, using "Not found." where the provider returns null for a
        /// box.
        /// </summary>
        public static string CheckInsureShieldClaimStatus(Order order)
        {
            var provider = CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider();
            if (provider == null)
            {
                return null;
            }

            // The counter is captured by the first Select and incremented as items flow through.
            // ToList below enumerates once, so boxes are numbered 1, 2, 3… in BoxItems order.
            var rank = 1;
            var results = order.BoxItems
                .Select(box => new { box, rank = rank++ })
                .Select(a => new { Number = a.rank, Status = provider.checkClaimStatus(a.box.CordageBox) ?? "Not found." })
                .ToList();
            // Only a single box gets its bare status. Two boxes give lines like "Box #1: …" and
            // "Box #2: Not found." joined by newlines, and an order with no boxes yields an empty
            // string.
            if (results.Count != 1)
            {
                return string.Join(Environment.NewLine,
                    results.Select(x => $"Box #{x.Number}: {x.Status}"));
            }

            // Exactly one result exists here, so First() cannot fail.
            return results.First().Status;
        }
    }
}
