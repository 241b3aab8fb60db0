/*
 * Binds an auto-import settings page to the AutoImportWorker shared through the main window view
 * model. Most properties read and write that worker directly, so each edit reaches it at once;
 * only Maps and SelectedMap are held here. Validate runs an ordered list of folder rules and
 * reports only the first one broken, as a message and the set of folder fields to flag. It skips
 * checking when the period is off or the chosen map is ODBC. ReloadMaps re-reads every map and
 * picks the one whose ParserName equals the worker's ImportType, and Apply hands the period change
 * to the worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.Main;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Import;
using com.nortetor.cordage.autoimport;

namespace ReadyShipper.ViewModels.Import
{
    public class AutoImportViewModel : PropertyNotifier
    {
        private IEnumerable<OrderMap> _maps;

        /// <summary>
        /// Read by ReloadMaps each time the page is shown.
        /// </summary>
        public IEnumerable<OrderMap> Maps
        {
            get { return _maps; }
            private set
            {
                _maps = value;
                OnPropertyChanged(nameof(Maps));
            }
        }

        /// <summary>
        /// Reads the maps again, so maps added, deleted or installed since are listed; the chosen
        /// map (the worker's ImportType) stays chosen while it exists.
        /// </summary>
        public void ReloadMaps()
        {
            // Captured before Maps is replaced, so both the lookup and the restore below use the
            // value from before the list swap.
            var importType = ImportType;
            Maps = OrderMap.GetAllMaps().ToList();
            // When no map has this ParserName, SelectedMap becomes null and IsOdbc reads false.
            SelectedMap = Maps.FirstOrDefault(m => m.ParserName == importType);
            // The list's ComboBox may clear its selected value while its items are replaced.
            ImportType = importType;
        }

        private OrderMap _selectedMap;

        public OrderMap SelectedMap
        {
            get { return _selectedMap; }
            set
            {
                // Same map: no notices. IsOdbc is raised as well because it is derived from
                // SelectedMap.
                if (Equals(_selectedMap, value))
                {
                    return;
                }
                _selectedMap = value;
                OnPropertyChanged(nameof(IsOdbc));
                OnPropertyChanged(nameof(SelectedMap));
            }
        }

        /// <summary>
        /// Built anew on each read from Period.allPeriods; these strings are the values
        /// SelectedPeriod stores and compares against.
        /// </summary>
        public string[] Periods => Period.allPeriods.Select(p => p.ToString()).ToArray();
        public string SelectedPeriod
        {
            get { return _autoImportWorker.SelectedPeriod; }
            set
            {
                if (string.Equals(SelectedPeriod, value, StringComparison.Ordinal))
                {
                    return;
                }
                _autoImportWorker.SelectedPeriod = value;
                // Both are derived from the period, so bindings on them must be told too.
                OnPropertyChanged(nameof(IsOffPeriodSelected));
                OnPropertyChanged(nameof(EnableEditing));
                OnPropertyChanged(nameof(SelectedPeriod));
            }
        }

        /// <summary>
        /// True only when the selected string equals the text of Period.OFF exactly; a null
        /// selection gives false.
        /// </summary>
        public bool IsOffPeriodSelected => Period.OFF.ToString().Equals(SelectedPeriod);
        public bool IsOdbc => SelectedMap != null && SelectedMap.IsOdbc;
        public bool EnableEditing => !IsOffPeriodSelected;

        public string ImportType
        {
            get { return _autoImportWorker.ImportType; }
            set
            {
                if (string.Equals(ImportType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _autoImportWorker.ImportType = value;
                OnPropertyChanged(nameof(ImportType));
            }
        }

        public bool IsOverwriteExistingOrders
        {
            get { return _autoImportWorker.IsOverwriteExistingOrders; }
            set
            {
                if (IsOverwriteExistingOrders == value)
                {
                    return;
                }
                _autoImportWorker.IsOverwriteExistingOrders = value;
                OnPropertyChanged(nameof(IsOverwriteExistingOrders));
            }
        }

        public string SourceFolder
        {
            get { return _autoImportWorker.SourceFolder; }
            set
            {
                if (string.Equals(SourceFolder, value, StringComparison.Ordinal))
                {
                    return;
                }
                _autoImportWorker.SourceFolder = value;
                OnPropertyChanged(nameof(SourceFolder));
            }
        }

        public string DestinationFolder
        {
            get { return _autoImportWorker.DestinationFolder; }
            set
            {
                if (string.Equals(DestinationFolder, value, StringComparison.Ordinal))
                {
                    return;
                }
                _autoImportWorker.DestinationFolder = value;
                OnPropertyChanged(nameof(DestinationFolder));
            }
        }

        private readonly List<Validator> _validators = new List<Validator>();
        private readonly AutoImportWorker _autoImportWorker;
        /// <summary>
        /// Validate stops at the first rule that fires, so the order matters: empty folders, then
        /// identical folders, then missing folders. Example: with both folders empty, only the From
        /// rule "Folder is required." is reported.
        /// </summary>
        public AutoImportViewModel(MainWindowViewModel mainViewModel)
        {
            _autoImportWorker = mainViewModel.AutoImportWorker;
            _validators.Add(new Validator(() => string.IsNullOrEmpty(SourceFolder), 
                "Folder is required.",
                Target.From));
            _validators.Add(new Validator(() => string.IsNullOrEmpty(DestinationFolder), 
                "Folder is required.", 
                Target.To));
            // An ordinal, case-sensitive comparison, so paths differing only in letter case count
            // as different.
            _validators.Add(new Validator(() => !string.IsNullOrEmpty(SourceFolder) && SourceFolder.Equals(DestinationFolder),
                "Source and Destination folders can't be the same.", new HashSet<Target>{Target.From, Target.To}));
            // Paths starting with "ftp" are not checked on disk. This rule runs only after both
            // emptiness rules passed, so IsFtp never gets a null path from here.
            _validators.Add(new Validator(() => !IsFtp(SourceFolder) && !Directory.Exists(SourceFolder),
                "Folder does not exist.", Target.From));
            _validators.Add(new Validator(() => !IsFtp(DestinationFolder) && !Directory.Exists(DestinationFolder),
                "Folder does not exist.", Target.To));
        }

        /// <summary>
        /// A prefix test that is case-sensitive: "FTP..." is not matched. A null path throws.
        /// </summary>
        public static bool IsFtp(string path)
        {
            return path.StartsWith("ftp");
        }

        public enum Target
        {
            From,
            To
        }

        /// <summary>
        /// Item1 returns true when the rule is broken. Item3 lists the folder fields to flag when
        /// it is.
        /// </summary>
        public class Validator : Tuple<Func<bool>, string, HashSet<Target>>
        {
            public Func<bool> Checker => Item1;
            public string Message => Item2;
            public HashSet<Target> Target => Item3;

            public Validator(Func<bool> checker, string message, HashSet<Target> target) : base(checker, message, target)
            {
            }

            /// <summary>
            /// Wraps the single field in a one-element set.
            /// </summary>
            public Validator(Func<bool> checker, string message, Target target) : base(checker, message, new HashSet<Target> { target })
            {
            }
        }

        private string _errorMessage;
        public string ErrorMessage {
            get { return _errorMessage; }
            set
            {
                if (string.Equals(_errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Returns the fields to flag, empty when nothing is wrong. Both early returns leave
        /// ErrorMessage as it was.
        /// </summary>
        public HashSet<Target> Validate()
        {
            var result = new HashSet<Target>();
            if (IsOffPeriodSelected)
            {
                return result;
            }
            if (IsOdbc)
            {
                return result;
            }
            // Cleared first, so a run where no rule fires ends with no message.
            ErrorMessage = null;
            foreach (var validator in _validators)
            {
                if (validator.Checker() == false)
                {
                    continue;
                }
                ErrorMessage = validator.Message;
                result.UnionWith(validator.Target);
                // Only the first broken rule is reported. The same-folder rule flags both From and
                // To.
                break;
            }
            return result;
        }

        public void Apply()
        {
            _autoImportWorker.ApplyNewPeriod();
        }
    }
}
