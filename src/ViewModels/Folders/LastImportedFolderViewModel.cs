using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.ReadyCloud.Orders;

namespace ReadyShipper.ViewModels.Folders
{
    /// <summary>
    /// The orders imported or created in this session, newest first. Its content is kept here,
    /// not asked of ReadyCloud, so it has no date range or common sorting.
    /// </summary>
    public class LastImportedFolderViewModel : ReadyCloudOrderFolder
    {
        public LastImportedFolderViewModel() : base("Last Imported")
        {
            CustomContent = true;
            CommonSorting = false;
            SetItemsCount(0);
        }

        public void AddOnTop(Order order)
        {
            if (order == null)
            {
                return;
            }

            // A folder with no slot yet cannot take an insert, so the first order is put in place.
            if (ItemsCount.GetValueOrDefault() == 0)
            {
                SetItems(1, folder => folder.PutItem(0, order.ReadyCloudId));
            }
            else
            {
                InsertItem(0, order.ReadyCloudId);
            }

            RaiseCustomContentLoadedEvent();
        }

        /// <summary>
        /// Replaces the content with the given orders, in the given order.
        /// </summary>
        public void Load(List<long> ids)
        {
            SetItems(ids?.Count ?? 0, folder =>
            {
                for (var i = 0; i < ids?.Count; i++)
                {
                    folder.PutItem(i, ids[i]);
                }
            });

            RaiseCustomContentLoadedEvent();
        }

        /// <summary>
        /// The slots already hold their ids: loading only marks the dirty ones fresh again.
        /// </summary>
        public override void LoadCustomContent()
        {
            foreach (var index in Enumerable.Range(0, ItemsCount.GetValueOrDefault()))
            {
                var item = GetContent(index);
                if (item != null && item.IsDirty)
                {
                    PutItem(index, item.Id);
                }
            }

            RaiseCustomContentLoadedEvent();
        }

        /// <summary>
        /// Nothing is asked of ReadyCloud, so resetting keeps the orders.
        /// </summary>
        public override void Reset()
        {
        }
    }
}
