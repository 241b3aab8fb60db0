/*
 * Wraps a Cordage postage account as a bindable view model. Each setting lives in a private field
 * whose setter skips equal values and otherwise raises PropertyChanged. The implicit conversion
 * copies every stored setting into a new wrapper and verifies credentials. It then hooks
 * PropertyChanged so that a changed production API key is saved back and verified again. Save
 * writes the fields back the other way, so the conversion and Save must stay in step when a
 * setting is added. The auto-fill members send a recharge threshold and purchase amount to the
 * core ship service and report failures through AutoFillMessage.
 */
using System;
using System.Linq;
using com.nortetor.cordage.easypost;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.App;
using ReadyShipper.Cordage;
using ReadyShipper.Constants;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
	public class EasyPostShipperAccount : NativeShipperPostageAccount<EasyPostAccount, EasyPostShipModule>
	{
		/// <summary>
		/// Created with the wrapper and never replaced. The conversion fills it with LoadFrom, and
		/// Save writes it back with SaveTo into the account's own importer address object.
		/// </summary>
		public ImporterOfRecordAddress ImporterOfRecordAddress { get; } = new ImporterOfRecordAddress();

		/// <summary>
		/// Alias given by the conversion when the Cordage name is null or empty. GetDisplayName
		/// checks for it to decide when to show a masked production key.
		/// </summary>
		public const string DefaultAlias = "EasyPost";

		public override System.Windows.Media.Imaging.BitmapImage Logo => ImageProvider.GetImage(ImageKey.EasyPostLogo);
		public override ShipCompanyType Company => ShipCompanyType.EasyPost;

		private bool _isTestModeEnabled;

		/// <summary>
		/// Copied from and written back to the account's test-mode flag. Like every setter in this
		/// class, it returns early on an equal value, so no PropertyChanged event fires.
		/// </summary>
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

		private bool _isAdvancedAddressValidation;

		public bool IsAdvancedAddressValidation
		{
			get => _isAdvancedAddressValidation;
			set
			{
				if (_isAdvancedAddressValidation == value)
				{
					return;
				}

				_isAdvancedAddressValidation = value;
				OnPropertyChanged(nameof(IsAdvancedAddressValidation));
			}
		}

		private string _productionApiKey;

		public string ProductionApiKey
		{
			get => _productionApiKey;
			set
			{
				// The static string.Equals compares ordinally and treats two nulls as equal.
				// Assigning null over null raises nothing, but a change in letter case does raise
				// an event.
				if (string.Equals(_productionApiKey, value))
				{
					return;
				}

				_productionApiKey = value;
				OnPropertyChanged(nameof(ProductionApiKey));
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

		/// <summary>
		/// Carrier account IDs pass through as plain strings between the Cordage account and the
		/// view; nothing in this class checks their content.
		/// </summary>
		private string _FedExCarrierAccountId;

		public string FedExCarrierAccountId
		{
			get => _FedExCarrierAccountId;
			set
			{
				if (string.Equals(_FedExCarrierAccountId, value))
				{
					return;
				}

				_FedExCarrierAccountId = value;
				OnPropertyChanged(nameof(FedExCarrierAccountId));
			}
		}

		private string _FedExSmartPostCarrierAccountId;

		public string FedExSmartPostCarrierAccountId
		{
			get => _FedExSmartPostCarrierAccountId;
			set
			{
				if (string.Equals(_FedExSmartPostCarrierAccountId, value))
				{
					return;
				}

				_FedExSmartPostCarrierAccountId = value;
				OnPropertyChanged(nameof(FedExSmartPostCarrierAccountId));
			}
		}

		private string _FedExCrossBorderCarrierAccountId;

		public string FedExCrossBorderCarrierAccountId
		{
			get => _FedExCrossBorderCarrierAccountId;
			set
			{
				if (string.Equals(_FedExCrossBorderCarrierAccountId, value))
				{
					return;
				}

				_FedExCrossBorderCarrierAccountId = value;
				OnPropertyChanged(nameof(FedExCrossBorderCarrierAccountId));
			}
		}

		private string _UspsCarrierAccountId;

		public string UspsCarrierAccountId
		{
			get => _UspsCarrierAccountId;
			set
			{
				if (string.Equals(_UspsCarrierAccountId, value))
				{
					return;
				}

				_UspsCarrierAccountId = value;
				OnPropertyChanged(nameof(UspsCarrierAccountId));
			}
		}

		private string _CanadaPostCarrierAccountId;

		public string CanadaPostCarrierAccountId
		{
			get => _CanadaPostCarrierAccountId;
			set
			{
				if (string.Equals(_CanadaPostCarrierAccountId, value))
				{
					return;
				}

				_CanadaPostCarrierAccountId = value;
				OnPropertyChanged(nameof(CanadaPostCarrierAccountId));
			}
		}

		private string _UpsCarrierAccountId;

		public string UpsCarrierAccountId
		{
			get => _UpsCarrierAccountId;
			set
			{
				if (string.Equals(_UpsCarrierAccountId, value))
				{
					return;
				}

				_UpsCarrierAccountId = value;
				OnPropertyChanged(nameof(UpsCarrierAccountId));
			}
		}

		private string _UpsSurePostCarrierAccountId;

		public string UpsSurePostCarrierAccountId
		{
			get => _UpsSurePostCarrierAccountId;
			set
			{
				if (string.Equals(_UpsSurePostCarrierAccountId, value))
				{
					return;
				}

				_UpsSurePostCarrierAccountId = value;
				OnPropertyChanged(nameof(UpsSurePostCarrierAccountId));
			}
		}

		/// <summary>
		/// Static cache shared by every wrapper. It is filled lazily through CordageShipModule,
		/// which CreateEmptyAccount uses.
		/// </summary>
		private static EasyPostShipModule _shipModule;

		#region Buy Postage
		/// <summary>
		/// The ?? assignment stores the lookup result. If the lookup returns null, nothing is
		/// cached and the next access looks the module up again.
		/// </summary>
		private static EasyPostShipModule CordageShipModule => _shipModule ??
															   (_shipModule = CordageShippingModules.Instance.GetShippingModuleByType<EasyPostShipModule>());

		/// <summary>
		/// Builds a new list from the core ship service on every read. The conversion takes element
		/// 0 as the default purchase amount, so the service must offer at least one amount.
		/// </summary>
		public System.Collections.Generic.List<string> BuyPostageAmounts => ReadyShipperApplication.CoreShipService.getEasyPostShipModule().getPostagePurchaseAmounts().ToList();

		private string _buyPostageAmount;

		public string BuyPostageAmount
		{
			get => _buyPostageAmount;
			set
			{
				if (string.Equals(_buyPostageAmount, value))
				{
					return;
				}

				_buyPostageAmount = value;
				OnPropertyChanged(nameof(BuyPostageAmount));
			}
		}

		private bool _autoFillOn;
		/// <summary>
		/// Sent to the service by AutoFill, which sets it back to false when the threshold is empty
		/// or the call fails.
		/// </summary>
		public bool AutoFillOn
		{
			get => _autoFillOn;
			set
			{
				if (_autoFillOn == value)
				{
					return;
				}

				_autoFillOn = value;
				OnPropertyChanged(nameof(AutoFillOn));
			}
		}

		/// <summary>
		/// Pushes the current auto-fill state to the service. When on, it sends the threshold and
		/// BuyPostageAmount as money values; when off, it sends DBMoney.of() for both. An empty
		/// threshold stops before any call, even when turning auto-fill off. On a failed call the
		/// error is logged and AutoFillOn is reset at once. The message is chosen from whether the
		/// error text mentions a production key.
		/// </summary>
		public void AutoFill()
		{
			if (string.IsNullOrEmpty(AutoFillThreshold))
			{
				AutoFillMessage = "Auto Fill Threshold required";
				AutoFillOn = false;
				return;
			}

			try
			{
				ReadyShipperApplication.CoreShipService.getEasyPostShipModule().autoRefill(CordageAccount, AutoFillOn ? DBMoney.of(AutoFillThreshold) : DBMoney.of(), AutoFillOn ? DBMoney.of(BuyPostageAmount) : DBMoney.of());
				// A successful call clears any earlier error message.
				AutoFillMessage = null;
			}
			catch (Exception e)
			{
				e.Log();

				// The message is written on a continuation 500 ms later, so it is set after
				// AutoFillOn below has already been reset to false.
				System.Threading.Tasks.Task.Delay(500).ContinueWith(_ =>
				{
					if (e.Message.Contains("requires a production API Key"))
					{
						AutoFillMessage = "Production API Key required.";
					}
					else
					{
						AutoFillMessage = "Unable to change Auto Fill state.";
					}
				});

				AutoFillOn = false;
			}
		}


		private string _autoFillMessage;
		public string AutoFillMessage
		{
			get => _autoFillMessage;

			set
			{
				if (string.Equals(_autoFillMessage, value))
				{
					return;
				}

				_autoFillMessage = value;
				OnPropertyChanged(nameof(AutoFillMessage));
			}
		}

		private string _autoFillThreshold;

		/// <summary>
		/// Normalises input through DBMoney. Text that parses is stored in the form DBMoney's
		/// toString gives, while text that throws is stored as empty, which makes AutoFill refuse
		/// to run.
		/// </summary>
		public string AutoFillThreshold
		{
			get => _autoFillThreshold;
			set
			{
				if (string.Equals(_autoFillThreshold, value))
				{
					return;
				}

				try
				{
					_autoFillThreshold = DBMoney.of(value).toString("");
					OnPropertyChanged(nameof(AutoFillThreshold));
				}
				catch (Exception)
				{
					// Invalid input still raises PropertyChanged, so listeners see the cleared
					// value rather than what was typed.
					_autoFillThreshold = "";
					OnPropertyChanged(nameof(AutoFillThreshold));
				}
			}
		}

		private string _buyPostageRequestFeedback;
		public string BuyPostageRequestFeedback
		{
			get => _buyPostageRequestFeedback;
			set
			{
				if (string.Equals(_buyPostageRequestFeedback, value))
				{
					return;
				}

				_buyPostageRequestFeedback = value;
				OnPropertyChanged(nameof(BuyPostageRequestFeedback));
			}
		}
		#endregion

		private bool _importOfRecord;

		public bool ImporterOfRecord
		{
			get => _importOfRecord;
			set
			{
				if (_importOfRecord == value)
				{
					return;
				}

				_importOfRecord = value;
				OnPropertyChanged(nameof(ImporterOfRecord));
			}
		}

		/// <summary>
		/// Starts at None until the conversion copies the stored mode. The setter compares with
		/// object Equals.
		/// </summary>
		private com.nortetor.cordage.registration.accounts.ZplLabelFormatMode _zplLabelFormatMode = com.nortetor.cordage.registration.accounts.ZplLabelFormatMode.None;

		public com.nortetor.cordage.registration.accounts.ZplLabelFormatMode ZplLabelFormatMode
		{
			get => _zplLabelFormatMode;
			set
			{
				if (Equals(_zplLabelFormatMode, value))
				{
					return;
				}

				_zplLabelFormatMode = value;
				OnPropertyChanged(nameof(ZplLabelFormatMode));
			}
		}

		public EasyPostShipperAccount(EasyPostAccount account) : base(account)
		{
		}

		/// <summary>
		/// Starts from the base name and shows a masked production key instead, but only when an
		/// account is wrapped, its alias is the default and AccountId is null or empty. The key is
		/// read from the Cordage account, not from ProductionApiKey, so an unsaved edit is not
		/// shown. Example: a key ending in abcd displays as eight asterisks followed by abcd.
		/// </summary>
		public override string GetDisplayName()
		{
			var displayName = base.GetDisplayName();
			if (CordageAccount != null && DefaultAlias.Equals(AccountAlias))
			{
				if (string.IsNullOrEmpty(AccountId))
				{
					// Shows only the last four characters of the production key; a key shorter
					// than four characters keeps the base display name.
					var productionApiKey = CordageAccount.getProductionApiKey();
					if (productionApiKey != null && productionApiKey.Length >= 4)
					{
						displayName = $"********{productionApiKey.Substring(productionApiKey.Length - 4)}";
					}
				}
			}

			return displayName;
		}

		/// <summary>
		/// A null account yields a wrapper with the default alias and nothing else: no verification
		/// and no save hook. Otherwise every stored setting is copied and credentials are verified
		/// once. The hook is attached last, so the copying itself never triggers Save.
		/// </summary>
		public static implicit operator EasyPostShipperAccount(EasyPostAccount account)
		{
			var shipperAccount = new EasyPostShipperAccount(account);

			var alias = account?.getName();
			shipperAccount.AccountAlias = string.IsNullOrEmpty(alias) ? DefaultAlias : alias;

			if (account == null)
			{
				return shipperAccount;
			}

			shipperAccount.AccountId = account.getUsername();
			shipperAccount.Password = account.getPassword();
			shipperAccount.IsTestModeEnabled = account.isTestMode();
			shipperAccount.IsAdvancedAddressValidation = account.isAdvanceAddressValidation();
			shipperAccount.ProductionApiKey = account.getProductionApiKey();
			shipperAccount.TestApiKey = account.getTestApiKey();
			shipperAccount.FedExCarrierAccountId = account.getFedExCarrierAccountId();
			shipperAccount.FedExSmartPostCarrierAccountId = account.getFedExSmartPostCarrierAccountId();
			shipperAccount.FedExCrossBorderCarrierAccountId = account.getFedExCrossBorderCarrierAccountId();
			shipperAccount.CanadaPostCarrierAccountId = account.getCanadaPostCarrierAccountId();
			shipperAccount.UspsCarrierAccountId = account.getUspsCarrierAccountId();
			shipperAccount.UpsCarrierAccountId = account.getUpsCarrierAccountId();
			shipperAccount.UpsSurePostCarrierAccountId = account.getUpsSurePostCarrierAccountId();
			shipperAccount.ImporterOfRecord = account.isImportOfRecordEnabled();
			shipperAccount.ImporterOfRecordAddress.LoadFrom(account.getImporterOfRecordAddress());
			shipperAccount.ZplLabelFormatMode = account.getZplLabelFormatMode();
			// Reads element 0 directly and requires at least one offered amount.
			shipperAccount.BuyPostageAmount = shipperAccount.BuyPostageAmounts[0];
			// Goes through the AutoFillThreshold setter, so the stored threshold is reformatted by
			// DBMoney, or becomes empty if it does not parse.
			shipperAccount.AutoFillThreshold = account.getRechargeThreshold().ToString();
			shipperAccount.AutoFillOn = account.getRechargeOn().isTrue();
			Verify(shipperAccount);

			// Only a production key change saves and verifies again. Because Save copies every
			// field, any other pending edits are written along with the key.
			shipperAccount.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName != nameof(ProductionApiKey))
				{
					return;
				}

				shipperAccount.Save();
				Verify(shipperAccount);
			};

			return shipperAccount;
		}

		/// <summary>
		/// Hands the base class's VerifyAccount a check bound to the wrapper's current AccountId
		/// and Password.
		/// </summary>
		private static void Verify(EasyPostShipperAccount result)
		{
			// Verify credentials
			result.VerifyAccount(acc => result.IsAccountVerified(acc, result.AccountId, result.Password));
		}

		/// <summary>
		/// Does nothing without a wrapped account. Otherwise it copies each field across, and the
		/// threshold text is parsed again by DBMoney.of before it is stored.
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
			CordageAccount.setAdvanceAddressValidation(IsAdvancedAddressValidation);
			CordageAccount.setProductionApiKey(ProductionApiKey);
			CordageAccount.setTestApiKey(TestApiKey);
			CordageAccount.setFedExCarrierAccountId(FedExCarrierAccountId);
			CordageAccount.setFedExSmartPostCarrierAccountId(FedExSmartPostCarrierAccountId);
			CordageAccount.setFedExCrossBorderCarrierAccountId(FedExCrossBorderCarrierAccountId);
			CordageAccount.setUspsCarrierAccountId(UspsCarrierAccountId);
			CordageAccount.setCanadaPostCarrierAccountId(CanadaPostCarrierAccountId);
			CordageAccount.setUpsCarrierAccountId(UpsCarrierAccountId);
			CordageAccount.setUpsSurePostCarrierAccountId(UpsSurePostCarrierAccountId);
			CordageAccount.setImportOfRecordEnabled(ImporterOfRecord);
			ImporterOfRecordAddress.SaveTo(CordageAccount.getImporterOfRecordAddress());
			CordageAccount.setZplLabelFormatMode(ZplLabelFormatMode);

			CordageAccount.setRechargeThreshold(DBMoney.of(AutoFillThreshold));
			CordageAccount.setRechargeOn(DBBoolean.of(AutoFillOn));
		}

		/// <summary>
		/// Asks the cached module for a blank account and runs it through the implicit conversion.
		/// The result gets the default alias if the blank account has no name, is verified, and
		/// carries the save hook.
		/// </summary>
		public static EasyPostShipperAccount CreateEmptyAccount()
		{
			return (EasyPostAccount)CordageShipModule.createEmptyAccount();
		}
	}
}
