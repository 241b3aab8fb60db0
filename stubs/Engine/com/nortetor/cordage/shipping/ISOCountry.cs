// Stand-in for the shipping engine (com.nortetor.*): the countries known to the engine, by English name.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace com.nortetor.cordage.shipping
{
    public static class ISOCountry
    {
        private static readonly string[] Important = { "United States", "Canada" };

        /// <summary>The English names of the countries the system knows, sorted; IMPORTANT_FIRST puts the United States and Canada first.</summary>
        public static string[] getKnownCountries(CountryOrder order)
        {
            var names = new SortedSet<string>();
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                try
                {
                    names.Add(new RegionInfo(culture.Name).EnglishName);
                }
                catch (System.ArgumentException)
                {
                    // A culture without a region of its own.
                }
            }
            if (order != CountryOrder.IMPORTANT_FIRST) return names.ToArray();
            return Important.Concat(names.Where(name => !Important.Contains(name))).ToArray();
        }

        public sealed class CountryOrder
        {
            public static readonly CountryOrder IMPORTANT_FIRST = new CountryOrder("IMPORTANT_FIRST");
            public static readonly CountryOrder ALPHABETICAL = new CountryOrder("ALPHABETICAL");

            private readonly string _name;

            private CountryOrder(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }
}
