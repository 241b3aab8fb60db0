// Stand-in for the shipping engine (com.nortetor.*): an order field a map links a source column to.
namespace com.nortetor.cordage.mapwizard
{
    public class LinkDestination
    {
        private readonly string _name;
        private readonly int _repeatsAllowed;

        public LinkDestination(string name, int repeatsAllowed = 1)
        {
            _name = name;
            _repeatsAllowed = repeatsAllowed;
        }

        /// <summary>How many source columns may link to this field (items 1, 2, 3...).</summary>
        public int getRepeatsAllowed() => _repeatsAllowed;

        public bool isRepeatable() => _repeatsAllowed > 1;

        public string toString() => _name;

        public override string ToString() => _name;
    }
}
