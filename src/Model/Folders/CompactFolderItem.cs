/*
 * Holds the view state of one entry in a compact folder, and raises change notifications only when
 * a flag actually changes. Visibility combines the match result with a lock check on the id.
 */
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.Model.Folders
{
	public class CompactFolderItem : PropertyNotifier
	{
		private bool isDirty;
		private bool? isMatched;
		private bool isNotFound;

		public long Id { get; }

		public const int LOCKED_ITEM_ID = -27;

		public bool IsDirty
		{
			get => isDirty;
			set
			{
				if (isDirty == value)
				{
					return;
				}

				isDirty = value;

				OnPropertyChanged(nameof(IsDirty));
			}
		}

		public bool? IsMatched
		{
			get => isMatched;
			set
			{
				if (isMatched == value)
				{
					return;
				}

				isMatched = value;

				// IsVisible is derived from IsMatched, so its change is announced too.
				OnPropertyChanged(nameof(IsVisible));
				OnPropertyChanged(nameof(IsMatched));
			}
		}

		public bool IsNotFound
		{
			get => isNotFound;
			set
			{
				if (isNotFound == value)
				{
					return;
				}

				isNotFound = value;

				OnPropertyChanged(nameof(IsNotFound));
			}
		}

		public bool IsLocked => Id == LOCKED_ITEM_ID;

		/// <summary>
		/// A null IsMatched (not yet matched) counts as a match, so only an explicit false or the
		/// locked id hides the item.
		/// </summary>
		public bool IsVisible => (IsMatched ?? true) && !IsLocked;

		public CompactFolderItem(long id)
		{
			Id = id;
		}
	}
}
