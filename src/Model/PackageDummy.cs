/*
 * Minimal package record whose equality and hash code depend only on Id, so instances with the
 * same Id but different Names are equal.
 */
namespace ReadyShipper.Model
{
    public class PackageDummy
    {
        public long Id { get; set; }

        public string Name { get; set; }

        protected bool Equals(PackageDummy other)
        {
            return Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a subclass instance never equals a base instance
            // with the same Id.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((PackageDummy)obj);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
