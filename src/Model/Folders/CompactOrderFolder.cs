/*
 * Specializes the compact folder for orders. It adds an order-date range filter and a key made of
 * the title and the current ReadyCloud filter pairs, joined by colons.
 */
using ReadyShipper.Model.Filters;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ReadyShipper.Model.Folders
{
	public abstract class CompactOrderFolder : CompactFolder<Order, NativeFilter<Order>, ReadyCloudOrderFilter>
	{
		public virtual void ApplyDateRange(DateTime? start, DateTime? end)
		{
			Filter.RC.PutOrderedAtGte(start).PutOrderedAtLte(end).ApplyChanges();
		}

		public string BuildKey()
		{
			var args = new List<string>() { Title };
			args.AddRange(Filter.RC.Filters.Select(fp => $"{fp.Key}={fp.Value}"));
			return string.Join(":", args);
		}
	}
}
