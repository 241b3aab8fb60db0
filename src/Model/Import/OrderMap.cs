/*
 * Wraps a cordage order map for data binding. Most properties read and write straight through to
 * the wrapped map and raise PropertyChanged only when the value differs. Encoding, date format,
 * weight unit and header choices are loaded into local collections at construction. Implicit
 * conversions move between the wrapper and the wrapped map, and each conversion from the cordage
 * type builds a new wrapper. Editing follows a fixed order: InitMappings builds one
 * ImportFieldMapping per destination and repeat level, each reading its header from the map; the
 * user then changes SourceHeader, and SaveMapping writes every mapping back.
 */
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Model.MapWizard;
using java.lang;
using java.util;
using Exception = System.Exception;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using com.nortetor.cordage.util;
using com.nortetor.cordage.util.dbtypes;
using System;
using com.nortetor.cordage.plugins.ordermaps;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.tablestorage;

namespace ReadyShipper.Model.Import
{
	public class OrderMap : PropertyNotifier, IOdbcImportMap, IMap
	{
		public ObservableCollection<string> Headers { get; } = new ObservableCollection<string>();

		/// <summary>
		/// The parameterless form wraps a new cordage map created with an empty name.
		/// </summary>
		public OrderMap() : this(new com.nortetor.cordage.plugins.ordermaps.OrderMap(""))
		{
		}

		private ObservableCollection<ImportFieldMapping> mappings = new ObservableCollection<ImportFieldMapping>();
		private readonly com.nortetor.cordage.plugins.ordermaps.OrderMap _cordageOrderMap;

		public OrderMap(com.nortetor.cordage.plugins.ordermaps.OrderMap cordageOrderMap)
		{
			_cordageOrderMap = cordageOrderMap;

			InitEncodingsFromCordage();
			InitDateFormatsFromCordage();

			WeightUnits = CoreUtil.toString(DBWeight.Unit.values());

			// Headers come from columns already stored in the wrapped map, if there are any, with
			// NoneChoice first.
			InitHeadersFromCordage();
		}

		/// <summary>
		/// Each conversion builds a new wrapper with its own Headers and Mappings, so two
		/// conversions of one cordage map give separate objects that share that map.
		/// </summary>
		public static implicit operator OrderMap(com.nortetor.cordage.plugins.ordermaps.OrderMap cordageOrderMap)
		{
			return new OrderMap(cordageOrderMap);
		}

		public static implicit operator com.nortetor.cordage.plugins.ordermaps.OrderMap(OrderMap orderMap)
		{
			// Returns the wrapped instance itself, so edits made through the wrapper show in it; a
			// null wrapper throws NullReferenceException.
			return orderMap._cordageOrderMap;
		}

		/// <summary>
		/// Unlike most properties, this flag is held only in the wrapper and is never passed to the
		/// cordage map.
		/// </summary>
		private bool allowDuplicateOrders;
		public bool AllowDuplicateOrders
		{
			get => allowDuplicateOrders;
			set
			{
				if (allowDuplicateOrders == value)
				{
					return;
				}

				allowDuplicateOrders = value;

				OnPropertyChanged(nameof(AllowDuplicateOrders));
			}
		}

		public string Name
		{
			get => _cordageOrderMap.getName();
			set
			{
				if (string.Equals(Name, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setName(value);

				OnPropertyChanged(nameof(Name));
			}
		}

		public bool IsCsv
		{
			get => _cordageOrderMap.isCSV();
			set
			{
				if (IsCsv == value)
				{
					return;
				}

				_cordageOrderMap.setCSV(value);

				OnPropertyChanged(nameof(IsCsv));
			}
		}

		public bool IsXml => _cordageOrderMap.getSourceType() == RSMap.MapType.XML;

		public bool IsOdbc => _cordageOrderMap.getSourceType() == RSMap.MapType.ODBC;

		public bool IsPartyPlanSolutionsXml => _cordageOrderMap.getSourceType() == RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS;

		/// <summary>
		/// Editing is off for both XML source types and on for every other type.
		/// </summary>
		public bool IsEditEnabled => !IsXml && !IsPartyPlanSolutionsXml;

		public string ParserName
		{
			get
			{
				if (_cordageOrderMap.getSourceType() == RSMap.MapType.CSV)
				{
					return Name + " CSV";
				}

				if (_cordageOrderMap.getSourceType() == RSMap.MapType.XML)
				{
					return Name + " XML";
				}

				if (_cordageOrderMap.getSourceType() == RSMap.MapType.ODBC)
				{
					return Name + " ODBC";
				}

				if (_cordageOrderMap.getSourceType() == RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS)
				{
					return Name + " Party Plan Solutions XML";
				}

				// Any source type other than the four above gives an empty parser name.
				return string.Empty;
			}
		}

		private string[] supportedEncodings;
		public string[] SupportedEncodings
		{
			get => supportedEncodings;
			private set
			{
				// Equals compares array references here, so a new array with equal contents still
				// raises a notification.
				if (Equals(supportedEncodings, value))
				{
					return;
				}

				supportedEncodings = value;

				OnPropertyChanged(nameof(SupportedEncodings));
			}
		}

		public string SelectedEncoding
		{
			get => _cordageOrderMap.getEncoding();
			set
			{
				if (string.Equals(SelectedEncoding, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setEncoding(value);

				OnPropertyChanged(nameof(SelectedEncoding));
			}
		}

		public bool IsTabDelimited
		{
			// Any stored delimiter other than "tab" reads as false, and setting false then returns
			// early, so "comma" is written only on a change from tab.
			get => "tab".Equals(_cordageOrderMap.getCSVDelimiter());
			set
			{
				if (IsTabDelimited == value)
				{
					return;
				}

				_cordageOrderMap.setCSVDelimiter(value ? "tab" : "comma");

				OnPropertyChanged(nameof(IsTabDelimited));
			}
		}

		private string[] dateFormats;
		public string[] DateFormats
		{
			get => dateFormats;
			private set
			{
				if (Equals(dateFormats, value))
				{
					return;
				}

				dateFormats = value;

				OnPropertyChanged(nameof(DateFormats));
			}
		}

		public string SelectedDateFormat
		{
			get => _cordageOrderMap.getOrderTimeFormat();
			set
			{
				if (string.Equals(SelectedDateFormat, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setOrderTimeFormat(value);

				OnPropertyChanged(nameof(SelectedDateFormat));
			}
		}

		private string[] weightUnits;
		public string[] WeightUnits
		{
			get => weightUnits;
			private set
			{
				if (Equals(weightUnits, value))
				{
					return;
				}

				weightUnits = value;

				OnPropertyChanged(nameof(WeightUnits));
			}
		}

		public string SelectedWeightUnit
		{
			get => _cordageOrderMap.getWeightUnits();
			set
			{
				if (string.Equals(SelectedWeightUnit, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setWeightUnits(value);

				OnPropertyChanged(nameof(SelectedWeightUnit));
			}
		}

		public bool IsUseBillIfNoShip
		{
			get => _cordageOrderMap.getUseBillIfNoShip();
			set
			{
				if (IsUseBillIfNoShip == value)
				{
					return;
				}

				_cordageOrderMap.setUseBillIfNoShip(value);

				OnPropertyChanged(nameof(IsUseBillIfNoShip));
			}
		}

		public bool IsAddressLastNameFirst
		{
			get => _cordageOrderMap.getAddressLastNameFirst();
			set
			{
				if (IsAddressLastNameFirst == value)
				{
					return;
				}

				_cordageOrderMap.setAddressLastNameFirst(value);

				OnPropertyChanged(nameof(IsAddressLastNameFirst));
			}
		}

		public string OdbcDsn
		{
			get => _cordageOrderMap.getSourceHost();
			set
			{
				if (string.Equals(OdbcDsn, value, System.StringComparison.Ordinal))
				{
					return;
				}

				// Null is stored as an empty string. A later null assignment therefore compares
				// unequal to the empty value and writes and notifies again. The login, password,
				// table and SQL query setters behave the same way.
				_cordageOrderMap.setSourceHost(value ?? string.Empty);

				OnPropertyChanged(nameof(OdbcDsn));
			}
		}

		public string OdbcLogin
		{
			get => _cordageOrderMap.getSourceLogin();
			set
			{
				if (string.Equals(OdbcLogin, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setSourceLogin(value ?? string.Empty);

				OnPropertyChanged(nameof(OdbcLogin));
			}
		}

		public string OdbcPassword
		{
			get => _cordageOrderMap.getSourcePassword();
			set
			{
				if (string.Equals(OdbcPassword, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setSourcePassword(value ?? string.Empty);

				OnPropertyChanged(nameof(OdbcPassword));
			}
		}

		public string OdbcTable
		{
			get => _cordageOrderMap.getSourceTable();
			set
			{
				if (string.Equals(OdbcTable, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setSourceTable(value ?? string.Empty);

				OnPropertyChanged(nameof(OdbcTable));
			}
		}

		public bool IsSqlQuerySourceType
		{
			get => _cordageOrderMap.isSqlQuerySourceType();
			set
			{
				if (IsSqlQuerySourceType == value)
				{
					return;
				}

				_cordageOrderMap.setSqlQuerySourceType(value);

				OnPropertyChanged(nameof(IsSqlQuerySourceType));
			}
		}

		public string SqlQueryContent
		{
			get => _cordageOrderMap.getSourceSqlQueryContent();
			set
			{
				if (string.Equals(SqlQueryContent, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setSourceSqlQueryContent(value ?? string.Empty);

				OnPropertyChanged(nameof(SqlQueryContent));
			}
		}

		public string DefaultBillingStatus

		{
			get => _cordageOrderMap.getDefaultBillingStatus();
			set
			{
				if (string.Equals(DefaultBillingStatus, value, System.StringComparison.Ordinal))
				{
					return;
				}

				_cordageOrderMap.setDefaultBillingStatus(value);

				OnPropertyChanged(nameof(DefaultBillingStatus));
			}
		}

		public ObservableCollection<ImportFieldMapping> Mappings
		{
			get => mappings;
			private set
			{
				if (Equals(mappings, value))
				{
					return;
				}

				mappings = value;

				OnPropertyChanged(nameof(Mappings));
			}
		}

		public bool IsBuiltin => _cordageOrderMap.isBuiltin;

		public List Columns
		{
			get
			{
				var columns = _cordageOrderMap.getColumns();
				if (columns == null)
				{
					return null;
				}

				// Returns null when no columns are stored; otherwise hands the stored columns over
				// as a java.util.List.
				return columns.ToJavaList();
			}
		}

		/// <summary>
		/// Listed first in Headers to mean unmapped. SaveMapping passes it on as null, and
		/// GetSourceHeader returns it when no link is stored.
		/// </summary>
		public const string NoneChoice = "[Don't Import]";
		/// <summary>
		/// Rebuilds Mappings so that a destination allowing N repeats gets N rows at levels 0 to
		/// N-1. A destination allowing 0 never gets a row, and a null array throws after Mappings
		/// is cleared.
		/// </summary>
		public void InitMappings(LinkDestination[] linkDestinations)
		{
			// Clearing drops any unsaved SourceHeader edits.
			Mappings.Clear();

			int repeat = 0;
			bool progress = false;
			do
			{
				repeat++;
				progress = false;
				foreach (LinkDestination linkDestination in linkDestinations)
				{
					// The loop makes one pass per repeat, adding each destination whose count is
					// at least the pass number. With A allowing 1 and B allowing 3, pass 1 adds A
					// and B, pass 2 adds B level 1, and pass 3 adds B level 2. Pass 3 does not set
					// progress, since 3 is not greater than 3.
					if (linkDestination.getRepeatsAllowed() > repeat)
					{
						progress = true;
					}
					else if (linkDestination.getRepeatsAllowed() < repeat)
					{
						continue;
					}

					// The pass counter starts at 1 while repeat levels start at 0.
					Mappings.Add(new ImportFieldMapping(this, linkDestination, repeat - 1));
				}
			} while (progress);
		}

		public void SaveMapping()
		{
			// All clears run before any add, so clearing a destination once per level cannot undo
			// a level already added in this save.
			foreach (ImportFieldMapping mapping in Mappings.Where(mapping => mapping.CordageLink.isRepeatable()))
			{
				_cordageOrderMap.clearRepeatLink(mapping.CordageLink);
			}

			foreach (ImportFieldMapping mapping in Mappings)
			{
				// NoneChoice is passed to the map as null.
				var mappingSourceHeader = mapping.SourceHeader == NoneChoice ? null : mapping.SourceHeader;
				if (mapping.CordageLink.isRepeatable())
				{
					// Repeatable links are added in Mappings order, which InitMappings builds by
					// rising repeat level.
					_cordageOrderMap.addRepeatLink(mapping.CordageLink, mappingSourceHeader);
				}
				else
				{
					_cordageOrderMap.define(mapping.CordageLink, mappingSourceHeader);
				}
			}
		}

		public string GetSourceHeader(LinkDestination linkDestination, int repeatLevel)
		{
			// Repeatable destinations are looked up by level and others by field. A null, empty or
			// whitespace result becomes NoneChoice.
			var sourceHeader = linkDestination.isRepeatable() ? _cordageOrderMap.getRepeatLink(linkDestination, repeatLevel) : _cordageOrderMap.getFieldLink(linkDestination);
			if (!string.IsNullOrWhiteSpace(sourceHeader))
			{
				return sourceHeader;
			}

			return NoneChoice;
		}

		private void InitEncodingsFromCordage()
		{
			// The encoding choices are the keys of the cordage SUPPORTED_ENCODINGS table, in its
			// key-set order.
			SupportedEncodings = com.nortetor.cordage.plugins.ordermaps.OrderMap.SUPPORTED_ENCODINGS.keySet().toArray()
				.Select(e => e as string).ToArray();
		}

		private void InitDateFormatsFromCordage()
		{
			// A fixed list of patterns is offered for the order time. The chosen pattern is stored
			// in the cordage map as text.
			DateFormats = new[] { "M/d/y", "M/d/y H:m", "M/d/y h:m:s aa", "MMM d, y h:m:s aa", "yyyy-M-d HH:mm:ss" };
		}

		private void InitHeadersFromCordage()
		{
			Headers.Clear();
			Headers.Add(NoneChoice);

			var headers = _cordageOrderMap.getColumns();
			if (headers != null)
			{
				headers.ToList().ForEach(c => Headers.Add(c.name));
			}
		}

		/// <summary>
		/// Replaces the choices with NoneChoice plus the given column names, then stores the
		/// columns in the map so Columns matches them. Existing mappings keep their SourceHeader. A
		/// null array throws after Headers is reset to NoneChoice alone.
		/// </summary>
		public void InitHeaders(TableColumn[] headers)
		{
			Headers.Clear();
			Headers.Add(NoneChoice);

			headers.ToList().ForEach(h => Headers.Add(h.name));

			_cordageOrderMap.setColumns(headers);
		}

		/// <summary>
		/// The copy is detached from its source map, marked not builtin and given a name picked by
		/// the manager, so a builtin map yields an editable copy. AllowDuplicateOrders is not
		/// carried over, because the new wrapper comes from the implicit conversion.
		/// </summary>
		public IMap Clone()
		{
			var clone = _cordageOrderMap.clone();

			clone.originalMap = null;
			clone.isBuiltin = false;
			clone.setName(((GeneralMapManager)OrderMapManager.getInstance()).pickupNameForBuiltinMapCopy(_cordageOrderMap));

			return (OrderMap)clone;
		}

		/// <summary>
		/// Wraps each map held by the manager in a new OrderMap, so repeated calls return distinct
		/// wrappers.
		/// </summary>
		public static IEnumerable<OrderMap> GetAllMaps()
		{
			return ((GeneralMapManager)OrderMapManager.getInstance()).getMaps().ToNativeList<com.nortetor.cordage.plugins.ordermaps.OrderMap, OrderMap>(c => (OrderMap)c);
		}
	}

	/// <summary>
	/// One row of the mapping editor: a destination at a given repeat level and the source header
	/// chosen for it.
	/// </summary>
	public class ImportFieldMapping
	{
		private readonly OrderMap _orderMap;
		private readonly int _repeatLevel;

		public ImportFieldMapping(OrderMap orderMap, LinkDestination linkDestination, int repeatLevel)
		{
			CordageLink = linkDestination;
			_orderMap = orderMap;
			_repeatLevel = repeatLevel;
			// The header is read once here, so later changes in the map are not picked up by this
			// row.
			SourceHeader = _orderMap.GetSourceHeader(CordageLink, _repeatLevel);
		}

		public LinkDestination CordageLink { get; }
		public string SourceHeader { get; set; }

		/// <summary>
		/// Level 0 shows the plain destination, level 1 appends " #2" and level 2 appends " #3", so
		/// the numbering is one-based.
		/// </summary>
		public string Destination => CordageLink.toString() + (_repeatLevel > 0 ? $" #{1 + _repeatLevel}" : "");

		public ObservableCollection<string> Sources => _orderMap.Headers;
		/// <summary>
		/// False when the chosen header names a column missing from the current Headers, for
		/// example after InitHeaders loaded a different column set.
		/// </summary>
		public bool IsSourceHeaderExistInSources => Sources.Contains(SourceHeader);
	}
}
