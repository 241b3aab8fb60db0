using com.nortetor.cordage.config;

namespace ReadyShipper.Model
{
	public class DefaultShippingProfile : ShippingProfile
	{
		private static DefaultShippingProfile _instance;

		/// <summary>
		/// Created on first access and reused afterwards.
		/// </summary>
		public static DefaultShippingProfile Instance => _instance ?? (_instance = new DefaultShippingProfile());

		private DefaultShippingProfile()
			: base(new com.nortetor.cordage.config.ShippingProfile())
		{
		}

		public override string Name => "Default";

		/// <summary>
		/// Read from settings on every access; null when the stored value yields no object.
		/// </summary>
		public override string Terms =>
			PreferencesProvider.getPreferences().getValue(RegistryKey.SETTINGS_TERMS).ToObject()?.ToString();
	}
}
