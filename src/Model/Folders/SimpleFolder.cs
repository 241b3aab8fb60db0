using ReadyShipper.Model.Filters;

namespace ReadyShipper.Model.Folders
{
	/// <summary>
	/// Abstract Folder for downloadable items with primitive paging.
	/// </summary>
	/// <typeparam name="T">Native object type</typeparam>
	/// <typeparam name="NativeFilterT">Native Filter</typeparam>
	/// <typeparam name="RCFilterT">ReadyCloud Filter</typeparam>
	public abstract class SimpleFolder<T, NativeFilterT, RCFilterT> : FolderWithFilter<T, NativeFilterT, RCFilterT>
		where NativeFilterT : NativeFilter<T>, new()
		where RCFilterT : ReadyCloudFilter, new()
	{
		private int loaded;
		/// <summary>
		/// Count of loaded items
		/// </summary>
		public int Loaded
		{
			get => loaded;
			set
			{
				if (loaded == value)
				{
					return;
				}
				loaded = value;

				OnPropertyChanged(nameof(Loaded));
			}
		}

		private int? fullCount;
		/// <summary>
		/// Count of items in this folder on server
		/// </summary>
		public int? FullCount
		{
			get => fullCount;
			set
			{
				if (fullCount == value)
				{
					return;
				}
				fullCount = value;

				OnPropertyChanged(nameof(FullCount));
			}
		}

		public int NextDownloadPage = 1;
		private bool downloadFinished;

		public bool DownloadFinished
		{
			get => downloadFinished;
			set
			{
				if (downloadFinished == value)
				{
					return;
				}
				downloadFinished = value;

				OnPropertyChanged(nameof(DownloadFinished));
			}
		}

		public override void Reset()
		{
			Loaded = 0;
			FullCount = null;
			NextDownloadPage = 1;
			DownloadFinished = false;
		}
	}
}
