using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model
{
	/// <summary>
	/// Wraps a stored shipping profile (a named label form and terms that orders can be assigned
	/// to). Each setter writes through to the wrapped profile.
	/// </summary>
	public class ShippingProfile : PropertyNotifier
	{
		public com.nortetor.cordage.config.ShippingProfile CordageProfile { get; }

		public ShippingProfile(com.nortetor.cordage.config.ShippingProfile cordageProfile)
		{
			CordageProfile = cordageProfile;
		}

		/// <summary>
		/// The id orders refer to the profile by.
		/// </summary>
		public string Id => CordageProfile.getId();

		public virtual string Name
		{
			get => CordageProfile.getName().toString("");
			set
			{
				if (Name == value)
				{
					return;
				}

				CordageProfile.setName(DBString.of(value));
				OnPropertyChanged(nameof(Name));
			}
		}

		/// <summary>
		/// The path of the label form; empty for the form chosen in the print settings.
		/// </summary>
		public string FormStyle
		{
			get => CordageProfile.getFormStyle().toString("");
			set
			{
				if (FormStyle == value)
				{
					return;
				}

				CordageProfile.setFormStyle(DBString.of(value));
				OnPropertyChanged(nameof(FormStyle));
			}
		}

		public virtual string Terms
		{
			get => CordageProfile.getTerms().toString("");
			set
			{
				if (Terms == value)
				{
					return;
				}

				CordageProfile.setTerms(DBString.of(value));
				OnPropertyChanged(nameof(Terms));
			}
		}
	}
}
