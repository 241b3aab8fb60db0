/*
 * A paged folder contract: SetItems takes a full count and a fill action, items are placed with
 * PutItem or PutLockedItem by page and row or by flat content index, and GetContent reads them
 * back. ToPageIndex and GetPageSize convert flat indexes to pages, GetContentIndexByUIIndex and
 * GetContentIndex map UI positions and ids to content, and ItemsCount is null until set.
 */
using System;
using System.Collections.Generic;

namespace ReadyShipper.Model.Folders
{
    public interface ICompactFolder<T> : IFolderWithFilter<T>, IFolder
    {
        int MaximumItemsPerPage { get; }
        int? ItemsCount { get; }
        bool IsInitialized { get; }
        DateTime? LastLoadedAt { set; }
		Boolean IsUpToDate( Boolean active );
        void SetItemsCount(int? value);
        void SetItems(int fullCount, Action<ICompactFolder<T>> setItemsAction);
        CompactFolderItem GetContent(int index);
        int ToPageIndex(int index);
        int GetPageSize(int pageIndex);
        void PutItem(int pageIndex, int rowIndex, long id);
        void PutLockedItem(int pageIndex, int rowIndex);
        void PutItem(int contentIndex, long id);
        bool IsContentMatched(int index);
        int GetContentIndexByUIIndex(int uiIndex);
        int? GetContentIndex(long id);
        IEnumerable<int> GetDirtyPages();
		void RemoveNotFoundItems();
		void MarkContentBroken( string reason );
	}
}
