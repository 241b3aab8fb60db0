/*
 * Presents an online catalog product as plain properties that read and write straight through to
 * the wrapped engine product held in _source. Part number, description, codes and links are
 * exposed as string, and the quantity as int, converted with safeToString, intValue and
 * DBString.of. Weight, price, dates and the joint-production flag keep their native DB types.
 * Every setter first reads the current value through its own getter and returns early when nothing
 * changed, so change notifications fire only on real changes. An extension method at the end wraps
 * engine products in this class.
 */
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model
{
    /// <summary>
    /// Wraps a product of the online catalog. Each setter writes through to the wrapped product,
    /// which marks it dirty, and raises a change notification; text fields read as null when
    /// unset.
    /// </summary>
    public class Product : PropertyNotifier<com.nortetor.cordage.readycloud.Product>
    {
        public Product()
        {
        }

        public Product(com.nortetor.cordage.readycloud.Product source) : base(source)
        {
        }

        public com.nortetor.cordage.readycloud.Product CordageProduct => WrappedValue;

        public string PartNumber
        {
            get => _source.getPartNumber().safeToString();
            set
            {
                // Compared through the getter, so an unset part number reads as null and setting
                // null again changes nothing. An empty string differs from null, so it is written.
                // The other string properties behave the same way.
                if (PartNumber == value) return;
                _source.setPartNumber(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _source.getDescription().safeToString();
            set
            {
                if (Description == value) return;
                _source.setDescription(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public int Quantity
        {
            // An unset quantity reads as 0 here, so it looks the same as a stored 0.
            get => _source.getQuantity().intValue(0);
            set
            {
                // Because unset reads as 0, Quantity = 0 on an unset item returns at this check,
                // with nothing written or notified. Quantity = 3 on the same item writes
                // DBInt.of(3) and raises the change.
                if (Quantity == value) return;
                _source.setQuantity(DBInt.of(value));
                OnPropertyChanged();
            }
        }

        public NativeDBLong CreatedAt
        {
            // The engine value comes back as the native type. The setter compares with the static
            // object.Equals, which tolerates a null on either side and otherwise uses the native
            // type's own Equals. Weight, price, the other dates and JointProduction follow this
            // same pattern.
            get => _source.getCreatedAt();
            set
            {
                if (Equals(CreatedAt, value)) return;
                // Only the engine form of the native value is stored, taken from CordageValue.
                _source.setCreatedAt(value.CordageValue);
                OnPropertyChanged();
            }
        }

        public string Link
        {
            get => _source.getLink().safeToString();
            set
            {
                if (Link == value) return;
                _source.setLink(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string PickLocation
        {
            get => _source.getPickLocation().safeToString();
            set
            {
                if (PickLocation == value) return;
                _source.setPickLocation(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public NativeDBWeight UnitWeight
        {
            get => _source.getUnitWeight();
            set
            {
                if (Equals(UnitWeight, value)) return;
                _source.setUnitWeight(value.CordageValue);
                OnPropertyChanged();
            }
        }

        public NativeDBMoney Price
        {
            get => _source.getPrice();
            set
            {
                if (Equals(Price, value)) return;
                _source.setPrice(value.CordageValue);
                OnPropertyChanged();
            }
        }

        public string CommodityCode
        {
            get => _source.getCommodityCode().safeToString();
            set
            {
                if (CommodityCode == value) return;
                _source.setCommodityCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string OriginCountryCode
        {
            get => _source.getOriginCountryCode().safeToString();
            set
            {
                if (OriginCountryCode == value) return;
                _source.setOriginCountryCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public NativeDBBoolean JointProduction
        {
            get => _source.getJointProduction();
            set
            {
                if (Equals(JointProduction, value)) return;
                _source.setJointProduction(value.CordageValue);
                OnPropertyChanged();
            }
        }

        public string NetcostCode
        {
            get => _source.getNetcostCode().safeToString();
            set
            {
                if (NetcostCode == value) return;
                _source.setNetcostCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public NativeDBLong NetcostBeginDate
        {
            get => _source.getNetcostBeginDate();
            set
            {
                if (Equals(NetcostBeginDate, value)) return;
                _source.setNetcostBeginDate(value.CordageValue);
                OnPropertyChanged();
            }
        }

        public NativeDBLong NetcostEndDate
        {
            get => _source.getNetcostEndDate();
            set
            {
                if (Equals(NetcostEndDate, value)) return;
                _source.setNetcostEndDate(value.CordageValue);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Maps to the engine's producer-info-code field. OrderItem maps a field named ProducerInfo
        /// instead, so the two classes do not share this name.
        /// </summary>
        public string ProducerInfoCode
        {
            get => _source.getProducerInfoCode().safeToString();
            set
            {
                if (ProducerInfoCode == value) return;
                _source.setProducerInfoCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string PreferenceCriteriaCode
        {
            get => _source.getPreferenceCriteriaCode().safeToString();
            set
            {
                if (PreferenceCriteriaCode == value) return;
                _source.setPreferenceCriteriaCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string ScheduleBCommodityCode
        {
            get => _source.getScheduleBCommodityCode().safeToString();
            set
            {
                if (ScheduleBCommodityCode == value) return;
                _source.setScheduleBCommodityCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string ExportTypeCode
        {
            get => _source.getExportTypeCode().safeToString();
            set
            {
                if (ExportTypeCode == value) return;
                _source.setExportTypeCode(DBString.of(value));
                OnPropertyChanged();
            }
        }

        public string Condition
        {
            get => _source.getCondition().safeToString();
            set
            {
                if (Condition == value) return;
                _source.setCondition(DBString.of(value));
                OnPropertyChanged();
            }
        }
    }
}

namespace ReadyShipper
{
    public static class CordageProductExtensions
    {
        /// <summary>
        /// Each call builds a new wrapper, so two calls on one engine product give distinct Product
        /// objects over the same source. Each wrapper's change check sees only the engine value,
        /// and a write through one wrapper raises notifications only on that wrapper.
        /// </summary>
        public static Model.Product ToNative(this com.nortetor.cordage.readycloud.Product value)
        {
            return new Model.Product(value);
        }
    }
}
