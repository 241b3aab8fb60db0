/*
 * DataGrid partial class with selection helpers and automation peers. Each helper wraps its
 * SelectedItems change in the MultiSelector Begin/EndUpdateSelectedItems pair, so one batch of
 * changes produces a single selection change. It also deselects cells on rows that are not
 * visible, and it exposes each row to UI automation as a plain text item named by the item's
 * ToString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ReadyShipper.Utils.UI.MultiSelectorBehaviors;

namespace ReadyShipper.UserControls.Main
{
	public partial class SyncDataGrid
	{
		#region Sync dependency properties

		/// <summary>
		/// The three sync properties only store their values here.
		/// </summary>
		public static readonly DependencyProperty SyncFilterProperty =
			DependencyProperty.Register("SyncFilter", typeof(ListItemFilter), typeof(SyncDataGrid),
				new PropertyMetadata(SyncFilterChangedCallback));

		public ListItemFilter SyncFilter
		{
			get => (ListItemFilter)GetValue(SyncFilterProperty);
			set => SetValue(SyncFilterProperty, value);
		}

		private static void SyncFilterChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
		{
		}

		public static readonly DependencyProperty SyncConverterProperty =
			DependencyProperty.Register("SyncConverter", typeof(ListItemConverter), typeof(SyncDataGrid),
				new PropertyMetadata(SyncConverterChangedCallback));

		public ListItemConverter SyncConverter
		{
			get => (ListItemConverter)GetValue(SyncConverterProperty);
			set => SetValue(SyncConverterProperty, value);
		}

		private static void SyncConverterChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
		{
		}

		public static readonly DependencyProperty SyncTargetProperty =
			DependencyProperty.Register("SyncTarget", typeof(IList), typeof(SyncDataGrid),
				new PropertyMetadata(SyncTargetChangedCallback));

		public IList SyncTarget
		{
			get => (IList)GetValue(SyncTargetProperty);
			set => SetValue(SyncTargetProperty, value);
		}

		private static void SyncTargetChangedCallback(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
		{
		}

		#endregion

		public SyncDataGrid()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A row whose container exists but is not Visible is deselected as soon as any of its
		/// cells gets selected.
		/// </summary>
		private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			if (e.AddedCells == null)
				return;

			foreach (DataGridCellInfo cell in e.AddedCells)
			{
				if (((sender as SyncDataGrid)?.ItemContainerGenerator.ContainerFromItem(cell.Item) is DataGridRow row) && (row.Visibility != Visibility.Visible))
					row.IsSelected = false;
			}
		}

		public void ClearSelection()
		{
			BeginUpdateSelectedItems();
			try
			{
				SelectedItems.Clear();
			}
			finally
			{
				EndUpdateSelectedItems();
			}
		}

		/// <summary>
		/// Replaces the whole selection with the single item in one batch.
		/// </summary>
		public void Select<T>(T item)
		{
			BeginUpdateSelectedItems();
			try
			{
				SelectedItems.Clear();
				SelectedItems.Add(item);
			}
			finally
			{
				EndUpdateSelectedItems();
			}
		}

		/// <summary>
		/// Selects every item between the two, both ends included. If either item is not in Items,
		/// nothing changes, and the finally block still ends the batch.
		/// </summary>
		public void SelectRange<T>(T firstItem, T lastItem)
		{
			BeginUpdateSelectedItems();
			try
			{
				// Select the selection start
				int start = Items.IndexOf(firstItem);
				int end = Items.IndexOf(lastItem);
				if ((start == -1) || (end == -1))
					return;

				bool needsReversal = start > end;
				if (needsReversal)
					UtilsHelper.Swap(ref start, ref end);

				// For example, first at 5 and last at 2 swaps to 2..5 and takes 4 items. These are
				// then reversed, so they are added as 5, 4, 3, 2.
				IEnumerable<object> itemsToSelect = Items.Cast<object>().Skip(start).Take(end - start + 1);
				if (needsReversal)
					itemsToSelect = itemsToSelect.Reverse(); // Select in opposite order if selection was made in the opposite direction
				SelectedItems.Clear();
				itemsToSelect.ToList().ForEach(item => SelectedItems.Add(item));
			}
			finally
			{
				EndUpdateSelectedItems();
			}
		}

		/// <summary>
		/// Re-queues itself on the dispatcher when called from another thread. It opens a batch
		/// only if none is open, so calling it twice does not nest.
		/// </summary>
		public void BeginSelectionChanging()
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke((Action)(() => BeginSelectionChanging()));
				return;
			}

			if (!IsUpdatingSelectedItems)
				BeginUpdateSelectedItems();
		}

		/// <summary>
		/// Counterpart of BeginSelectionChanging; it closes the batch only if one is open.
		/// </summary>
		public void EndSelectionChanging()
		{
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke((Action)(() => EndSelectionChanging()));
				return;
			}

			if (IsUpdatingSelectedItems)
				EndUpdateSelectedItems();
		}

		#region Automation

		/// <summary>
		/// Replaces the DataGrid's default automation peer with the simpler peers below.
		/// </summary>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new SyncDataGridCustomAutomationPeer(this);
		}

		/// <summary>
		///     Custom Automation peer for SyncDataGrid
		/// </summary>
		public class SyncDataGridCustomAutomationPeer : ItemsControlAutomationPeer
		{
			public SyncDataGridCustomAutomationPeer(ItemsControl owner) : base(owner)
			{
			}

			protected override string GetNameCore()
			{
				return "SyncDataGrid Core";
			}

			protected override ItemAutomationPeer CreateItemAutomationPeer(object item)
			{
				return new SyncDataGridDummyItemAutomationPeer(item, this);
			}
		}

		/// <summary>
		///     Custom Row Automation Peer for SyncDataGrid
		/// </summary>
		public class SyncDataGridDummyItemAutomationPeer : ItemAutomationPeer
		{
			public SyncDataGridDummyItemAutomationPeer(object item, ItemsControlAutomationPeer itemsControlAutomationPeer)
					: base(item, itemsControlAutomationPeer)
			{
			}

			/// <summary>
			/// Names the automation item by the item's ToString, or an empty string for a null
			/// item.
			/// </summary>
			protected override string GetNameCore()
			{
				return Item?.ToString() ?? string.Empty;
			}

			protected override AutomationControlType GetAutomationControlTypeCore()
			{
				return AutomationControlType.Text;
			}

			protected override string GetClassNameCore()
			{
				return "SyncDataGrid ItemAutomationPeer";
			}
		}

		#endregion
	}
}
