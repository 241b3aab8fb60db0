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
		/// Read from settings on every access and written back there; null when the stored value
		/// yields no object.
		/// </summary>
		public override string Terms
		{
			get => PreferencesProvider.getPreferences().getValue(RegistryKey.SETTINGS_TERMS).ToObject()?.ToString();
			set => PreferencesProvider.getPreferences().setValue(RegistryKey.SETTINGS_TERMS, value);
		}
	}
}
