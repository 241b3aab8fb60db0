using System;
using System.Globalization;
using System.Linq;
using com.nortetor.cordage.config;

namespace ReadyShipper.Model
{
	/// <summary>
	/// The default ship-from address (the ship origin) kept in the preferences. It heads the
	/// ship-from list and is never stored with the other ship-froms.
	/// </summary>
	public class DefaultShipFrom : ShipFrom
	{
		private static DefaultShipFrom _instance;

		/// <summary>
		/// Created on first access from the preferences loaded then, and reused afterwards.
		/// </summary>
		public static DefaultShipFrom Instance => _instance ?? (_instance = new DefaultShipFrom());

		private DefaultShipFrom()
			: base(PreferencesProvider.getPreferences().getDefaultShipFrom())
		{
		}

		public bool IsUS => GetCountry() == "US";
		public bool IsCanada => GetCountry() == "CA";
		public bool IsGermany => GetCountry() == "DE";

		/// <summary>
		/// The origin cannot be an alternate address, and it may be set to replace the origin of
		/// every order.
		/// </summary>
		public override bool IsAlternateVisible => false;
		public override bool IsAlwaysReplaceOriginVisible => true;
		public override bool IsAlwaysReplaceOrigin => PreferencesProvider.getPreferences().alwaysOverrideShipOrigin();

		/// <summary>
		/// The two-letter ISO code of the address's country, which is kept by its English name (or
		/// typed as a code). A country no region matches is returned as typed.
		/// </summary>
		public string GetCountry()
		{
			var country = Country.Trim();
			var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
				.Select(culture => GetRegion(culture.Name))
				.FirstOrDefault(r => r != null &&
				                     (country.Equals(r.EnglishName, StringComparison.OrdinalIgnoreCase) ||
				                      country.Equals(r.TwoLetterISORegionName, StringComparison.OrdinalIgnoreCase) ||
				                      country.Equals(r.ThreeLetterISORegionName, StringComparison.OrdinalIgnoreCase)));

			return region?.TwoLetterISORegionName ?? country;
		}

		private static RegionInfo GetRegion(string cultureName)
		{
			try
			{
				return new RegionInfo(cultureName);
			}
			catch (ArgumentException)
			{
				// A culture without a region of its own.
				return null;
			}
		}
	}
}
