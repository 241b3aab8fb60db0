using System;
using System.Collections.Generic;
using ReadyShipper.Model.Folders;
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders.Reports
{
    /// <summary>
    /// The orders of a packing slip report: the orders matching every folder it is given.
    /// </summary>
    public class PackingSlipFolderViewModel : ReadyCloudOrderFolder
    {
        private readonly HashSet<string> _appliedKeys = new HashSet<string>();

        public PackingSlipFolderViewModel() : base("Packing Slip")
        {
        }

        /// <summary>
        /// The report's own date range replaces the filter values taken from earlier folders.
        /// </summary>
        public override void ApplyDateRange(DateTime? start, DateTime? end)
        {
            ClearAppliedKeys();
            base.ApplyDateRange(start, end);
        }

        /// <summary>
        /// Replaces the ReadyCloud filter values taken from earlier folders, and the order date
        /// range of an earlier run, with those of the given folders.
        /// </summary>
        public void ApplyFilters(List<CompactOrderFolder> folders)
        {
            ClearAppliedKeys();
            Filter.RC.PutOrderedAtGte(null).PutOrderedAtLte(null);

            foreach (var folder in folders)
            {
                foreach (var pair in folder.Filter.RC.Filters)
                {
                    Filter.RC.Put(pair.Key, pair.Value);
                    _appliedKeys.Add(pair.Key);
                }
            }

            Filter.RC.ApplyChanges();
        }

        private void ClearAppliedKeys()
        {
            foreach (var key in _appliedKeys)
            {
                Filter.RC.Put(key, null);
            }
            _appliedKeys.Clear();
        }
    }
}
