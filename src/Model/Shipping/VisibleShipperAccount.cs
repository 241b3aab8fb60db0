/*
 * Wraps a Cordage account for another postage service as a bindable view model. It holds test
 * flags and separate production and test key-and-secret pairs. Each setter skips equal values and
 * otherwise raises PropertyChanged. The implicit conversion copies the stored settings in and
 * fixes the alias, and Save writes them back. Unlike the other postage wrapper in this document,
 * neither one verifies credentials or attaches a save hook.
 */
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.visible;
using ReadyShipper.App;
using ReadyShipper.Constants;
using ReadyShipper.Cordage;
using ReadyShipper.Utils.Images;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Model.Shipping
{
	public class VisibleShipperAccount : NativeShipperPostageAccount<VisibleAccount, VisibleShipModule>
	{
		/// <summary>
		/// Per-instance cache, so each wrapper looks the module up on first use and keeps it if it
		/// was found.
		/// </summary>
		private VisibleShipModule _shipModule;
		public override System.Windows.Media.Imaging.BitmapImage Logo => ImageProvider.GetImage(ImageKey.VisibleSmallLogo);
		public override ShipCompanyType Company => ShipCompanyType.Visible;

		private VisibleShipModule CordageShipModule => _shipModule ?? (_shipModule = CordageShippingModules.Instance.GetShippingModuleByType<VisibleShipModule>());

		/// <summary>
		/// Static and shared by every wrapper. Once one constructor gets a non-null list, later
		/// constructors leave it as it is.
		/// </summary>
		public static List<string> PackageTypes { get; set; }

		private string _activePackageType;
		public string ActivePackageType
		{
			get => _activePackageType;
			set
			{
				if (string.Equals(_activePackageType, value))
				{
					return;
				}

				_activePackageType = value;
				OnPropertyChanged(nameof(ActivePackageType));
			}
		}

		private bool _isTestModeEnabled;

		public bool IsTestModeEnabled
		{
			get => _isTestModeEnabled;
			set
			{
				if (_isTestModeEnabled == value)
				{
					return;
				}

				_isTestModeEnabled = value;
				OnPropertyChanged(nameof(IsTestModeEnabled));
			}
		}

		private bool _isTestEnvironment;

		public bool IsTestEnvironment
		{
			get => _isTestEnvironment;
			set
			{
				if (_isTestEnvironment == value)
				{
					return;
				}

				_isTestEnvironment = value;
				OnPropertyChanged(nameof(IsTestEnvironment));
			}
		}

		private string _prodApiKey;

		public string ProdApiKey
		{
			get => _prodApiKey;
			set
			{
				if (string.Equals(_prodApiKey, value))
				{
					return;
				}

				_prodApiKey = value;
				OnPropertyChanged(nameof(ProdApiKey));
			}
		}

		private string _prodApiSecret;

		public string ProdApiSecret
		{
			get => _prodApiSecret;
			set
			{
				if (string.Equals(_prodApiSecret, value))
				{
					return;
				}

				_prodApiSecret = value;
				OnPropertyChanged(nameof(ProdApiSecret));
			}
		}


		private string _testApiKey;

		public string TestApiKey
		{
			get => _testApiKey;
			set
			{
				if (string.Equals(_testApiKey, value))
				{
					return;
				}

				_testApiKey = value;
				OnPropertyChanged(nameof(TestApiKey));
			}
		}


		private string _testApiSecret;

		public string TestApiSecret
		{
			get => _testApiSecret;
			set
			{
				if (string.Equals(_testApiSecret, value))
				{
					return;
				}

				_testApiSecret = value;
				OnPropertyChanged(nameof(TestApiSecret));
			}
		}

		public VisibleShipperAccount(VisibleAccount account) : base(account)
		{
			// A NullReferenceException is ignored without logging, which leaves PackageTypes null
			// for a later constructor to try again.
			try
			{
				// The ??= runs the query only while the list is null. The ?. chain yields null
				// when no module is found.
				PackageTypes ??= CordageShipModule?.getPackageTypes().ToList();
			}
			catch (System.NullReferenceException)
			{
			}
			catch (System.Exception ex)
			{
				// Any other failure is logged and added to the main window's error log, and the
				// wrapper is still created.
				ex.Log("Failed to get package types.");
				MainWindow.AddErrorLogWithDispatcher($"Unable to initialize Visible account ({ex.Message}).");
			}
		}

		public static implicit operator VisibleShipperAccount(VisibleAccount account)
		{
			var shipperAcc = new VisibleShipperAccount(account);

			// A null account returns a wrapper with every setting left at its default.
			if (account == null)
			{
				return shipperAcc;
			}

			shipperAcc.AccountId = account.getUsername();
			shipperAcc.Password = account.getPassword();
			// A non-null account always gets this fixed alias, so a name stored on the Cordage
			// account is not shown, and Save later writes the fixed alias back.
			shipperAcc.AccountAlias = "Visible";
			shipperAcc.IsTestModeEnabled = account.isTestMode();
			shipperAcc.IsTestEnvironment = account.isTestEnvironment();
			shipperAcc.ProdApiKey = account.getProdApiKey();
			shipperAcc.ProdApiSecret = account.getProdApiSecret();
			shipperAcc.TestApiKey = account.getTestApiKey();
			shipperAcc.TestApiSecret = account.getTestApiSecret();

			return shipperAcc;
		}

		/// <summary>
		/// Does nothing without a wrapped account. Otherwise it copies each field back, including
		/// the fixed alias, in the same order the conversion reads them.
		/// </summary>
		public override void Save()
		{
			if (CordageAccount == null)
			{
				return;
			}

			CordageAccount.setUsername(AccountId);
			CordageAccount.setPassword(Password);
			CordageAccount.setName(AccountAlias);
			CordageAccount.setTestMode(IsTestModeEnabled);
			CordageAccount.setTestEnvironment(IsTestEnvironment);
			CordageAccount.setProdApiKey(ProdApiKey);
			CordageAccount.setProdApiSecret(ProdApiSecret);
			CordageAccount.setTestApiKey(TestApiKey);
			CordageAccount.setTestApiSecret(TestApiSecret);
		}
	}
}
