/*
 * Base for folders whose items come from a server, filtered by a paired ReadyCloud filter and
 * native filter. The constructor subscribes to the filter's events. A ReadyCloud filter change
 * resets the folder, and a sorting change marks loaded content dirty. A native filter change is
 * only passed on. Each one is re-raised as a folder event with the folder as sender. Derived
 * classes supply Reset and MarkContentAsDirty, and must supply their own loader when they turn on
 * CustomContent.
 */
using ReadyShipper.Model.Filters;
using System;

namespace ReadyShipper.Model.Folders
{
	/// <summary>
	/// Abstract Folder for downloadable items
	/// </summary>
	/// <typeparam name="T">Native object type</typeparam>
	/// <typeparam name="NativeFilterT">Native Filter</typeparam>
	/// <typeparam name="RCFilterT">ReadyCloud Filter</typeparam>
	public abstract class FolderWithFilter<T, NativeFilterT, RCFilterT> : Folder, IFolderWithFilter<T>
		where NativeFilterT : NativeFilter<T>, new()
		where RCFilterT : ReadyCloudFilter, new()
	{
		public FolderFilter<T, NativeFilterT, RCFilterT> Filter { get; } = new FolderFilter<T, NativeFilterT, RCFilterT>();

		IFolderFilter<T> IFolderWithFilter<T>.Filter => Filter;

		public event EventHandler RCFilterChanged;

		public event EventHandler RCSortingChanged;

		public event EventHandler NativeFilterChanged;

		public event EventHandler CustomContentLoaded;

		private bool sorting = true;		

		protected FolderWithFilter()
		{
			// Reset runs before subscribers are told, so they already see the folder cleared.
			Filter.RC.FilterChanged += (s, args) => {
				Reset();

				RCFilterChanged?.Invoke(this, new System.EventArgs());
			};

			// A sorting change keeps the paging state and only marks the content dirty, unlike a
			// filter change.
			Filter.RC.SortingChanged += (s, args) => {
				MarkContentAsDirty();

				RCSortingChanged?.Invoke(this, System.EventArgs.Empty);
			};

			Filter.Native.FilterChanged += (s, args) => {
				NativeFilterChanged?.Invoke(this, new System.EventArgs());
			};
		}

		public string Q
		{
			get
			{
				return Filter.RC.Q;
			}
			set
			{
				// With an ordinal comparison, an unchanged value neither writes the filter nor
				// raises PropertyChanged.
				if (string.Equals(Q, value, StringComparison.Ordinal))
				{
					return;
				}
				Filter.RC.Q = value;
				OnPropertyChanged(nameof(Q));
			}
		}

		private bool customContent = false;
		public virtual bool CustomContent
		{
			get => customContent;
			protected set
			{
				if (customContent == value)
				{
					return;
				}
				customContent = value;

				OnPropertyChanged(nameof(CustomContent));
			}
		}

		private bool brokenContent = false;
		public bool BrokenContent
		{
			get => brokenContent;
			protected set
			{
				if (brokenContent == value)
				{
					return;
				}
				brokenContent = value;

				OnPropertyChanged(nameof(BrokenContent));
			}
		}


		/// <summary>
		/// Means, that server applicatin should sort folder items for us.
		/// </summary>
		public bool CommonSorting
		{
			get => sorting;
			protected set
			{
				if (sorting == value)
				{
					return;
				}
				sorting = value;

				OnPropertyChanged(nameof(CommonSorting));
			}
		}

		public abstract void Reset();

		public virtual void LoadCustomContent()
		{
			// The base throws only when custom content is on and does nothing otherwise, so any
			// class that sets CustomContent must override this.
			if (CustomContent)
			{
				throw new System.NotImplementedException("Please provide load method for custom content.");
			}
		}
		public abstract void MarkContentAsDirty();

		protected virtual void RaiseCustomContentLoadedEvent()
		{
			CustomContentLoaded?.Invoke(this, new System.EventArgs());
		}
	}
}
