// Stand-in for the shipping engine (com.nortetor.*): the date range the order list is filtered by.
namespace com.nortetor.cordage.config
{
    public sealed class DateFilter
    {
        private DateFilter()
        {
        }
    }
}
