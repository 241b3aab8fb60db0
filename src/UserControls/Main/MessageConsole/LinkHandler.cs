/*
 * Routes a link string from the message console. Outside web and file links not under the internal
 * prefix are opened as a process. Internal links are unescaped, lowercased and split on '/'. The
 * first segment either names a shipping module, which opens that carrier's settings, or must be
 * "core", whose next segment picks a handler that raises one of the events. Unknown segments throw
 * NotImplementedException. Empty segment queues make Dequeue throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using ReadyShipper.App;
using ReadyShipper.Diagnostic;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Shipping;
using ReadyShipper.Windows.Settings;

namespace ReadyShipper.UserControls.Main.MessageConsole
{
	public class LinkHandler
	{
		private readonly ProcessProxy _process;

		public event SettingsAddressLinkHandlingEventHandler SettingsAddressLinkHandling;
		public event SettingsAccountLinkHandlingEventHandler SettingsAccountLinkHandling;
		public event SettingsPackagingLinkHandlingEventHandler SettingsPackagingLinkHandling;
		public event InspectorAddressLinkHandlingEventHandler InspectorAddressLinkHandling;
		public event OrderLinkHandlingEventHandler OrderLinkHandling;
		public event AutoImportLinkHandlingEvenHandler AutoImportLinkHandling;
		public event InsureOrderLinkHandlingEventHandler InsureOrderLinkHandling;
		public event DateRangeLinkHandlingEvenHandler DateRangeLinkHandling;

		public LinkHandler() : this(null)
		{
		}

		public LinkHandler(ProcessProxy process)
		{
			// Uses the given process proxy, or a new one when null is passed.
			_process = process ?? new ProcessProxy();
		}

		public void HandleLink(string link)
		{
			Log.Debug("Following link " + link);

			const string prefix = "http://readyshipper/";
			// An http, https or file link without the internal prefix is handed to the process
			// proxy and nothing else is done.
			if ((link.StartsWith("http://") || link.StartsWith("https://") || link.StartsWith("file://")) && !link.StartsWith(prefix))
			{
				_process.StartInfo = new ProcessStartInfo { FileName = link };
				_process.Start();
				return;
			}

			if (!link.StartsWith(prefix))
			{
				Log.Warn($"Ignoring unknown link type {link}");
				return;
			}

			// Unescaping happens before splitting, so an escaped slash also separates segments,
			// and %20 turns into the spaces that cases such as "open file" expect. Lowercasing
			// applies to the whole link, including query values.
			link = Uri.UnescapeDataString(link.Substring(prefix.Length));
			Queue<string> linkParts = new Queue<string>(link.ToLower().Split('/'));

			string module = linkParts.Dequeue();

			// shipping module processing
			if (HandleShippingModuleDirectLink(module))
				return;

			// Anything that is neither a known shipping module nor "core" throws.
			if (!module.Equals("core"))
				throw new NotImplementedException($@"Unable to handle link '{link}' ('{module}')");

			// core processing
			HandleCoreLink(linkParts);
		}

		private bool HandleShippingModuleDirectLink(string module)
		{
			// A module that is not available yields null through ?., and Equals(null) is false, so
			// that check is skipped.
			if (module.Equals(ReadyShipperApplication.CoreShipService.getStampsShipModule()?.getDebugName().ToLower()))
			{
				SettingsWindow.Instance.ShowDialogAndGoTo(ShipCompanyType.Stamps);
				return true;
			}

			if (module.Equals(ReadyShipperApplication.CoreShipService.getEndiciaModule()?.getDebugName().ToLower()))
			{
				SettingsWindow.Instance.ShowDialogAndGoTo(ShipCompanyType.Endicia);
				return true;
			}

			if (module.Equals(ReadyShipperApplication.CoreShipService.getFedExShipModule()?.getDebugName().ToLower()))
			{
				SettingsWindow.Instance.ShowDialogAndGoTo(ShipCompanyType.FedEx);
				return true;
			}

			if (module.Equals(ReadyShipperApplication.CoreShipService.getUpsOnlineShipModule()?.getDebugName().ToLower()))
			{
				SettingsWindow.Instance.ShowDialogAndGoTo(ShipCompanyType.Ups);
				return true;
			}

			return false;
		}

		private void HandleCoreLink(Queue<string> linkParts)
		{
			string linkType = linkParts.Dequeue();
			switch (linkType)
			{
				case "settings":
					HandleSettingsLink(linkParts);
					break;
				case "inspect":
					HandleInspectLink(linkParts);
					break;
				case "open file":
					_process.StartInfo = new ProcessStartInfo { FileName = "file://" + string.Join("/", linkParts) };
					_process.Start();
					break;
				case "orders":
					HandleOrderLink(linkParts);
					break;
				case "import":
					HandleImportLink(linkParts);
					break;
				case "insure":
					HandleInsureLink(linkParts);
					break;
				case "date_range":
					HandleDateRangeLimitationLink(linkParts);
					break;
				default:
					throw new NotImplementedException($"HandleCoreLink. There is no code to handle '{linkType}' link");
			}
		}

		private void HandleDateRangeLimitationLink(Queue<string> linkParts)
		{
			string action = linkParts.Dequeue();
			if (action == "last_3_days")
			{
				DateRangeLinkHandling?.Invoke(this, DateRangeType.Last3Days);
				return;
			}

			throw new NotImplementedException($"HandleDateRangeLimitationLink. There is no code to handle '{action}' link");
		}

		private void HandleInspectLink(Queue<string> linkParts)
		{
			long inspectId;
			if (!long.TryParse(linkParts.Dequeue(), out inspectId))
				return;

			// Takes the text after the last ':', which must start with "ship from". The query part
			// after '?' is passed along for the fields lookup.
			string inspectFrom = linkParts.Dequeue().Split(':').Last();
			if (inspectFrom.StartsWith("ship from"))
			{
				HandleInspectorAddressLink(AddressType.ShipFrom, inspectId, inspectFrom);
				return;
			}

			throw new NotImplementedException($"HandleInspectLink. There is no code to handle '{inspectFrom}' link");
		}

		private void HandleSettingsLink(Queue<string> linkParts)
		{
			string setting = linkParts.Dequeue();
			switch (setting)
			{
				case "ship from":
					HandleSettingsAddressLink(AddressType.ShipFrom, linkParts.Dequeue());
					break;
				case "accounts":
					HandleSettingsAccountLink();
					break;
				case "packaging":
					HandleSettingsPackagingLink();
					break;
				default:
					throw new NotImplementedException($"HandleSettingsLink. There is no code to handle '{setting}' link");
			}
		}

		private void HandleImportLink(Queue<string> linkParts)
		{
			string action = linkParts.Dequeue();
			if (action == "autoimport")
			{
				AutoImportLinkHandling?.Invoke(this);
				return;
			}

			throw new NotImplementedException($"HandleImportLink. There is no code to handle '{action}' link");
		}

		private void HandleOrderLink(Queue<string> linkParts)
		{
			long orderId;
			// An id that does not parse makes the link do nothing. Any extra segments after a
			// valid id throw.
			if (!long.TryParse(linkParts.Dequeue(), out orderId))
				return;

			if (linkParts.Any())
				throw new NotImplementedException($"HandleOrderLink. There is no code to handle '{string.Join("/", linkParts)}'");

			OrderLinkHandling?.Invoke(this, orderId);
		}

		private void HandleSettingsAccountLink()
		{
			SettingsAccountLinkHandling?.Invoke(this);
		}

		private void HandleSettingsPackagingLink()
		{
			SettingsPackagingLinkHandling?.Invoke(this);
		}

		private void HandleSettingsAddressLink(AddressType addressType, string link)
		{
			if (!link.StartsWith("current"))
				throw new NotImplementedException($"HandleSettingsAddressLink. There is no code to handle '{link}'");

			// For "current?fields=city", the text after the last '?' is parsed as a query string
			// and its "fields" value, "city", is passed to the event.
			SettingsAddressLinkHandling?.Invoke(this, addressType, HttpUtility.ParseQueryString(link.Split('?').Last())["fields"]);
		}

		private void HandleInspectorAddressLink(AddressType addressType, long readyCloudId, string link)
		{
			InspectorAddressLinkHandling?.Invoke(this, addressType, readyCloudId, HttpUtility.ParseQueryString(link.Split('?').Last())["fields"]);
		}

		private void HandleInsureLink(Queue<string> linkParts)
		{
			long orderId;
			if (!long.TryParse(linkParts.Dequeue(), out orderId))
				return;

			if (linkParts.Any())
				throw new NotImplementedException($"HandleInsureLink. There is no code to handle '{string.Join("/", linkParts)}'");

			InsureOrderLinkHandling?.Invoke(this, orderId);
		}
	}
}
