// Stand-in for the shipping engine (com.nortetor.*): a packaging (named box size and weight), stored as set.
using com.nortetor.cordage.model;
using com.nortetor.cordage.util.dbtypes;

namespace com.nortetor.cordage.packagings
{
    public class Packaging : ModelEntry
    {
        private DBString _name = DBString.UNSET;
        private DBString _description = DBString.UNSET;
        private DBString _packageType = DBString.UNSET;
        private DBLength _length = DBLength.UNSET;
        private DBLength _width = DBLength.UNSET;
        private DBLength _height = DBLength.UNSET;
        private DBWeight _weight = DBWeight.UNSET;
        private bool _dirty;

        public Packaging()
        {
        }

        // The packaging's id and address at the cloud order service; the stand-in reaches no service, so they stay unset.
        public DBLong getReadyCloudId() => DBLong.UNSET;
        public DBString getUrl() => DBString.UNSET;

        /// <summary>Whether the packaging changed since it was last stored.</summary>
        public bool isDirty() => _dirty;
        public void setDirty(bool dirty) => _dirty = dirty;

        private T changed<T>(T value)
        {
            _dirty = true;
            return value;
        }

        public DBString getName() => _name;
        public void setName(DBString name) => _name = changed(name);
        public DBString getDescription() => _description;
        public void setDescription(DBString description) => _description = changed(description);
        public DBString getPackageType() => _packageType;
        public void setPackageType(DBString packageType) => _packageType = changed(packageType);
        public DBLength getLength() => _length;
        public void setLength(DBLength length) => _length = changed(length);
        public DBLength getWidth() => _width;
        public void setWidth(DBLength width) => _width = changed(width);
        public DBLength getHeight() => _height;
        public void setHeight(DBLength height) => _height = changed(height);
        public DBWeight getWeight() => _weight;
        public void setWeight(DBWeight weight) => _weight = changed(weight);
    }
}
