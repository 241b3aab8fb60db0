// Stand-in for the shipping engine (com.nortetor.*): holds the product list the engine looks items up in.
using com.nortetor.cordage.readycloud;

namespace com.nortetor.cordage.data
{
    public sealed class ItemDataListProvider
    {
        private static readonly ItemDataListProvider instance = new ItemDataListProvider();

        private ProductDataList itemDataList;

        private ItemDataListProvider()
        {
        }

        public static ItemDataListProvider getInstance() => instance;

        public ProductDataList getItemDataList() => itemDataList;

        public void setItemDataList(ProductDataList value) => itemDataList = value;
    }
}
