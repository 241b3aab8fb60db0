/*
 * Provides one shared placeholder shipper account meaning no carrier is chosen. It is built lazily
 * around a Cordage no-account object and an empty module, and it refuses to be saved.
 */
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
	public class NoShipperAccount : NativeShipperAccount<com.nortetor.cordage.legacyupsonline.NoUPSAccount, com.nortetor.cordage.noneship.NoneShipModule>
	{
		private static NoShipperAccount _instance;
		/// <summary>
		/// Created on first read; its InternalId is the value that IsNoAccount matches.
		/// </summary>
		public static NoShipperAccount Instance => _instance ??
		                                           (_instance =
			                                           new NoShipperAccount(com.nortetor.cordage.legacyupsonline.NoUPSAccount.getInstance(
				                                           new com.nortetor.cordage.noneship.NoneShipModule())));

		/// <summary>
		/// Logo and Company have no setter, so they keep their default values.
		/// </summary>
		public override System.Windows.Media.Imaging.BitmapImage Logo { get; }
		public override ShipCompanyType Company { get; }

		private NoShipperAccount(com.nortetor.cordage.legacyupsonline.NoUPSAccount cordageAccount) : base(cordageAccount)
		{
			AccountAlias = "None";
			AccountId = "";
			Balance = "";
		}

		public override void Save()
		{
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// A null value also counts as no account, so an unset ID is treated like the placeholder.
		/// </summary>
		public static bool IsNoAccount(string value) => value == null || value.Equals(Instance.InternalId);
	}
}
