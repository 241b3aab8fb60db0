/*
 * Backs the shipper accounts settings screen: it keeps the list of native shipper accounts, the
 * carrier tiles offered for adding one, and the account currently being edited. Load fetches
 * stored accounts on a background task, wraps each in its native type, and adds them back on the
 * UI thread through Add. Selecting an account raises change notices for a set of typed properties,
 * so each carrier's editor binds to its own cast of the selection. GetAccount and the other
 * lookups let callers find an account by ship method, by company or by type, with active accounts
 * preferred.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using com.nortetor.cordage;
using com.nortetor.cordage.amazon;
using com.nortetor.cordage.asendia;
using com.nortetor.cordage.dhl.de;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.endicia;
using com.nortetor.cordage.fedex;
using com.nortetor.cordage.legacyupsonline;
using com.nortetor.cordage.pitneybowes.shippingmodule;
using com.nortetor.cordage.registration.accounts;
using com.nortetor.cordage.stamps;
using com.nortetor.cordage.usps;
using com.nortetor.cordage.visible;
using ReadyShipper.Cordage;
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.Settings;
using System.Text;
using System.Threading.Tasks;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;
using ReadyShipper.Utils.Extensions;
using System.Windows;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Settings
{
	public class ShipperAccountsViewModel : PropertyNotifier
	{
		/// <summary>
		/// Filled only through Add, Load, Remove and the design-mode sample data, so
		/// NoShipperAccounts gets its change notice from those methods.
		/// </summary>
		public ObservableCollection<INativeShipperAccount> AllShipperAccounts { get; } = new ObservableCollection<INativeShipperAccount>();
		ObservableCollection<ShipCompany> shipCompanies = new ObservableCollection<ShipCompany>();
		private INativeShipperAccount selectedShipperAccount;
		ObservableCollection<KeyValuePair<ZplLabelFormatMode, string>> zplLabelFormatModes;
		/// <summary>
		/// Built once per instance: display name and tooltip of each of the two ZPL modes, with a
		/// blank line between the two blocks.
		/// </summary>
		public string ZplLabelFormatModeTooltip { get; } = new StringBuilder()
			  .AppendLine(ZplLabelFormatMode.ServerRequest.getDisplayName())
		      .AppendLine(ZplLabelFormatMode.ServerRequest.getTooltip())
		      .AppendLine()
		      .AppendLine(ZplLabelFormatMode.EmbeddedConversion.getDisplayName())
		      .AppendLine(ZplLabelFormatMode.EmbeddedConversion.getTooltip()).ToString();

		/// <summary>
		/// Computed and not notified by the collection itself, so any code that changes
		/// AllShipperAccounts must raise NoShipperAccounts itself, as Add and Remove do.
		/// </summary>
		public bool NoShipperAccounts => !AllShipperAccounts.Any();
		
		public INativeShipperAccount SelectedShipperAccount
		{
			get => selectedShipperAccount;
			set
			{
				// Setting the same account again raises nothing.
				if (Equals(selectedShipperAccount, value)) { return; }
				selectedShipperAccount = value;
				// Every dependent property is re-announced because each typed property below is an
				// as-cast of the selection that is null unless the selection is of that type; a
				// null selection makes them all null.
				OnPropertyChanged("IsShipperAccountSelected");
				OnPropertyChanged("SelectedCompany");
				OnPropertyChanged("EndiciaAccount");
				OnPropertyChanged("UpsAccount");
				OnPropertyChanged("FedexAccount");
				OnPropertyChanged("StampsAccount");
				OnPropertyChanged("UspsAccount");
				OnPropertyChanged("PitneyBowesAccount");
				OnPropertyChanged("VisibleAccount");
				OnPropertyChanged("AsendiaAccount");
				OnPropertyChanged("AmazonAccount");
				OnPropertyChanged("EasyPostAccount");
				OnPropertyChanged("DhlDeAccount");
				OnPropertyChanged("SelectedShipperAccount");
			}
		}
		public bool IsShipperAccountSelected { get => SelectedShipperAccount != null; }
		
		public bool IsDeveloperMenuEnable { get => Settings7.IsDeveloperMenuEnabled; }
		public ShipCompanyType? SelectedCompany { get => SelectedShipperAccount?.Company; }
		public EndiciaShipperAccount EndiciaAccount { get => SelectedShipperAccount as EndiciaShipperAccount; }
		public UpsOnlineShipperAccount UpsAccount { get => SelectedShipperAccount as UpsOnlineShipperAccount; }
		public FedexShipperAccount FedexAccount { get => SelectedShipperAccount as FedexShipperAccount; }
		public StampsShipperAccount StampsAccount { get => SelectedShipperAccount as StampsShipperAccount; }
		public USPSShipperAccount UspsAccount { get => SelectedShipperAccount as USPSShipperAccount; }
		public PitneyBowesShipperAccount PitneyBowesAccount { get => SelectedShipperAccount as PitneyBowesShipperAccount; }
		public VisibleShipperAccount VisibleAccount { get => SelectedShipperAccount as VisibleShipperAccount; }
		public AsendiaShipperAccount AsendiaAccount { get => SelectedShipperAccount as AsendiaShipperAccount; }
		public AmazonShipperAccount AmazonAccount { get => SelectedShipperAccount as AmazonShipperAccount; }
		public EasyPostShipperAccount EasyPostAccount { get => SelectedShipperAccount as EasyPostShipperAccount; }
		public DhlDeShipperAccount DhlDeAccount { get => SelectedShipperAccount as DhlDeShipperAccount; }
		public ObservableCollection<ShipCompany> ShipCompanies
		{
			get => shipCompanies;
			set
			{
				if (Equals(shipCompanies, value)) { return; }
				shipCompanies = value;
				OnPropertyChanged("ShipCompanies");
			}
		}
		public ObservableCollection<KeyValuePair<ZplLabelFormatMode, string>> ZplLabelFormatModes
		{
			get => zplLabelFormatModes;
			set
			{
				if (Equals(zplLabelFormatModes, value)) { return; }
				zplLabelFormatModes = value;
				OnPropertyChanged("ZplLabelFormatModes");
			}
		}
		public bool IsGermany { get => DefaultShipFrom.Instance.IsGermany; }

		public ShipperAccountsViewModel()
		{
			// Fills the carrier tiles from the default ship-from country at construction; Load
			// rebuilds them in case that country has changed.
			InitShipCompanies(DefaultShipFrom.Instance.IsUS);
			ZplLabelFormatModes = new ObservableCollection<KeyValuePair<ZplLabelFormatMode, string>>(
				ZplLabelFormatMode.values().Select(x => new KeyValuePair<ZplLabelFormatMode, string>(x, x.getDisplayName())));

			// In the designer the view model gets sample accounts instead of waiting for Load.
			if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
			{
				FillForDesignMode();
			}
		}

		public void Add(INativeShipperAccount account)
		{
			AllShipperAccounts.Add(account);
			OnPropertyChanged("NoShipperAccounts");
		}

		/// <summary>
		/// Returns before any account has been added: the list is cleared at once and refilled one
		/// account at a time as the background task posts each one to the UI thread.
		/// </summary>
		public void Load()
		{
			AllShipperAccounts.Clear();
			InitShipCompanies(DefaultShipFrom.Instance.IsUS);

			// Read on the calling thread and captured, so the background loop uses the country as
			// it was when Load was called.
			bool isUsCountry = DefaultShipFrom.Instance.IsUS;
			Task.Run(() =>
			{
				ShippingAccountCollection accounts = CordageShippingModules.GetShippingAccounts();

				foreach (Account account in accounts)
				{
					INativeShipperAccount accountToAdd = null;
					// Endicia and Stamps accounts are kept only for a US ship-from, matching the
					// tiles InitShipCompanies offers; otherwise the remaining checks run and, if
					// none matches, the account is skipped.
					if (account is EndiciaAccount endiciaAccount && isUsCountry)
					{
						accountToAdd = (EndiciaShipperAccount)endiciaAccount;
					}
					else if (account is UPSAccount ups)
					{
						accountToAdd = (UpsOnlineShipperAccount)ups;
					}
					else if (account is FedExAccount fedex)
					{
						accountToAdd = (FedexShipperAccount)fedex;
					}
					else if (account is USPSAccount usps)
					{
						accountToAdd = USPSShipperAccount.From(usps);
					}
					else if (account is StampsAccount stamps && isUsCountry)
					{
						accountToAdd = StampsShipperAccount.From(stamps);
					}
					else if (account is AsendiaAccount asendia)
					{
						accountToAdd = (AsendiaShipperAccount)asendia;
					}
					else if (account is AmazonAccount amazon)
					{
						accountToAdd = (AmazonShipperAccount)amazon;
					}
					else if (account is EasyPostAccount easyPost)
					{
						accountToAdd = (EasyPostShipperAccount)easyPost;
					}
					else if (account is PitneyBowesAccount pitneyBowes)
					{
						accountToAdd = (PitneyBowesShipperAccount)pitneyBowes;
					}
					else if (account is VisibleAccount visible)
					{
						accountToAdd = (VisibleShipperAccount)visible;
					}
					else if (account is DhlDeAccount dhlDe)
					{
						accountToAdd = (DhlDeShipperAccount)dhlDe;
					}

					// Account types with no matching branch leave accountToAdd null and are
					// dropped.
					if (accountToAdd == null) { continue; }
					// Marshalled to the UI thread because the ObservableCollection is bound to the
					// view.
					MainWindow.Instance.InUIthread(() => Add(accountToAdd));
				}
			});
		}

		public INativeShipperAccount GetDefaultShipperAccount(ShipCompanyType company)
		{
			// Returns the first active account of that company in list order, or null when there
			// is none.
			return AllShipperAccounts.FirstOrDefault(c => c.Company == company && c.IsActive);
		}

		public void ShowCompanyScreen(INativeShipperAccount account)
		{
			SelectedShipperAccount = account;
		}

		public void ShowCompanyScreen(ShipCompanyType company)
		{
			// With no active account for the company this sets the selection to null, which clears
			// the editor.
			ShowCompanyScreen(GetDefaultShipperAccount(company));
		}

		public void Remove(INativeShipperAccount nativeAccount)
		{
			// Read before Remove so the IsActive notice depends on the account's state before the
			// call.
			bool wasActive = nativeAccount.IsActive;
			nativeAccount.Remove();
			AllShipperAccounts.Remove(nativeAccount);
			OnPropertyChanged("NoShipperAccounts");
			// Notifies the remaining accounts of the same runtime type so their IsActive bindings
			// are read again.
			if (wasActive) NotifyAccountIsActiveHasChangedForAccountType(nativeAccount.GetType());
			// Clears the editor even when a different account than the selected one was removed.
			SelectedShipperAccount = null;
		}

		public void Save()
		{
			// ToList takes a snapshot, so the loop does not enumerate the live collection while
			// each account saves.
			AllShipperAccounts.ToList().ForEach(acc => acc.Save());
		}

		public void SetActiveAccount(INativeShipperAccount nativeAccount)
		{
			nativeAccount.Activate();
			// Every account of the same runtime type is re-announced, not only the activated one.
			NotifyAccountIsActiveHasChangedForAccountType(nativeAccount.GetType());
		}

		private void NotifyAccountIsActiveHasChangedForAccountType(Type accountType)
		{
			// Matches on the exact runtime type, so subclasses of accountType get no notice; the
			// cast below throws if an account does not derive from PropertyNotifier.
			foreach (INativeShipperAccount account in AllShipperAccounts.Where(a => a.GetType() == accountType))
			{
				((PropertyNotifier)account).OnPropertyChanged("IsActive");
			}
		}

		public void InitShipCompanies(bool isUS)
		{
			// The same collection instance is cleared and refilled, so bindings to ShipCompanies
			// stay attached.
			ShipCompanies.Clear();
			List<ShipCompany> companies = new List<ShipCompany>();
			companies.Add(new ShipCompany(ShipCompanyType.Ups, ImageProvider.GetImage(ImageKey.UpsLogo)));
			companies.Add(new ShipCompany(ShipCompanyType.FedEx, ImageProvider.GetImage(ImageKey.FedExLogo)));
			companies.Add(new ShipCompany(ShipCompanyType.EasyPost, ImageProvider.GetImage(ImageKey.EasyPostLogo)));
			if (isUS)
			{
				companies.Add(new ShipCompany(ShipCompanyType.Stamps, ImageProvider.GetImage(ImageKey.StampsBigLogo)));
				companies.Add(new ShipCompany(ShipCompanyType.Endicia, ImageProvider.GetImage(ImageKey.EndiciaLogo)));
			}
			companies.Add(new ShipCompany(ShipCompanyType.Asendia, ImageProvider.GetImage(ImageKey.AsendiaLogo)));
			companies.Add(new ShipCompany(ShipCompanyType.Amazon, ImageProvider.GetImage(ImageKey.AmazonLogo)));
			companies.Add(new ShipCompany(ShipCompanyType.DhlDe, ImageProvider.GetImage(ImageKey.DhlDeLogo)));
			// Display order comes from each ShipCompany's IndexNumber, not from the order they are
			// added here; for non-US origins the Stamps and Endicia tiles are absent.
			companies.OrderBy(sc => sc.IndexNumber).ToList().ForEach(sc => ShipCompanies.Add(sc));
		}

		public USPSShipperAccount GetUspsAccount()
		{
			// Returns the first USPS account in list order whether or not it is active; null when
			// there is none.
			return AllShipperAccounts.FirstOrDefault(a => a is USPSShipperAccount) as USPSShipperAccount;
		}

		public AmazonShipperAccount GetAmazonAccount()
		{
			return AllShipperAccounts.FirstOrDefault(a => a is AmazonShipperAccount) as AmazonShipperAccount;
		}

		public INativeShipperAccount GetAccount(ShipVia? shipVia)
		{
			// Prefers an active account and falls back to any account. For example, with only an
			// inactive FedEx account, GetAccount(ShipVia.FedExSmartPost) gets null from the first
			// pass and that account from the second.
			return GetAccount(shipVia, true) ?? GetAccount(shipVia, null);
		}

		public INativeShipperAccount GetAccount(ShipVia? shipVia, bool? active)
		{
			if (shipVia == null) return null;

			foreach (INativeShipperAccount account in AllShipperAccounts)
			{
				// Only a true value filters; false behaves the same as null and accepts any
				// account.
				if (active != null && active.Value && !account.IsActive) continue;
				// Several ship methods share one account type: MailInnovations resolves to the UPS
				// account, and FedExSmartPost to the FedEx account.
				if ((shipVia == ShipVia.UpsOnline || shipVia == ShipVia.MailInnovations) && account is UpsOnlineShipperAccount) return account;
				if (shipVia == ShipVia.Stamps && account is StampsShipperAccount) return account;
				if ((shipVia == ShipVia.FedEx || shipVia == ShipVia.FedExSmartPost) && account is FedexShipperAccount) return account;
				if (shipVia == ShipVia.PitneyBowes && account is PitneyBowesShipperAccount) return account;
				if (shipVia == ShipVia.Endicia && account is EndiciaShipperAccount) return account;
				if (shipVia == ShipVia.Usps && account is USPSShipperAccount) return account;
				if (shipVia == ShipVia.Asendia && account is AsendiaShipperAccount) return account;
				// All three Amazon ship methods resolve to the same Amazon account, and the four
				// EasyPost methods below to the EasyPost account.
				if ((shipVia == ShipVia.AmazonStandard || shipVia == ShipVia.AmazonPriority ||
					 shipVia == ShipVia.AmazonExpedited) && account is AmazonShipperAccount) return account;
				if ((shipVia == ShipVia.EasyPostPriority || shipVia == ShipVia.EasyPostStandard ||
					 shipVia == ShipVia.EasyPostExpedited || shipVia == ShipVia.EasyPostCanada) && account is EasyPostShipperAccount) return account;
				if (shipVia == ShipVia.DhlDe && account is DhlDeShipperAccount) return account;
			}
			// Also reached for a ship method with no matching account type in the list.
			return null;
		}

		private void FillForDesignMode()
		{
			// Sample accounts shown only in the designer; their constructors receive null because
			// there is no stored account to wrap.
			AllShipperAccounts.Add(new EndiciaShipperAccount(null) { AccountAlias = "Endicia", AccountId = "896477", Balance = "35,88 USD", Password = "12345678" });
			AllShipperAccounts.Add(new UpsOnlineShipperAccount(null) { AccountAlias = "UPS", AccountId = "YA9563", Balance = "12,00 USD", Password = "12345678" });
			AllShipperAccounts.Add(new FedexShipperAccount(null) { AccountAlias = "Fedex", AccountId = "834477", Balance = "15,08 USD", Password = "12345678" });
			AllShipperAccounts.Add(new StampsShipperAccount(null) { AccountAlias = "Stamps.com", AccountId = "834477", Balance = "15,08 USD", Password = "12345678", MeterNo = "7773553", CustomFormsFolder = @"C:\Users\Shipping\Documents\ReadyShipper\International Forms" });
			AllShipperAccounts.Add(new VisibleShipperAccount(null) { AccountId = "sampleuser", Password = "12345" });
		}
	}
}
