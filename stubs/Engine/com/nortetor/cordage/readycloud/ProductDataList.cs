// Stand-in for the shipping engine (com.nortetor.*): the product list the engine looks items up in (handed to ItemDataListProvider).
namespace com.nortetor.cordage.readycloud
{
    public class ProductDataList
    {
    }
}
