using System.Collections.Generic;

namespace ReadyShipper.Utils.Extensions
{
	public static class ListExtensions
	{
		/// <summary>
		/// The list must already be sorted by the comparer. The scan stops at the first element
		/// that is not less than item, so an item equal to existing ones goes before them. For
		/// example, inserting 3 into [1, 3, 5] stops at index 1.
		/// </summary>
		public static void AddSorted<T>(this IList<T> list, T item, IComparer<T> comparer = null)
		{
			if (comparer == null)
				comparer = Comparer<T>.Default;

			int i = 0;
			for (; i < list.Count && comparer.Compare(list[i], item) < 0; i++)
			{ }

			list.Insert(i, item);
		}
	}
}
