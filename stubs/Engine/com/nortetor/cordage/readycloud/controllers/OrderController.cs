// Stand-in for the shipping engine (com.nortetor.*): reads and writes orders at the cloud order service; it reaches no server, so every request fails.
using com.nortetor.cordage.orders;
using com.nortetor.cordage.readycloud.responses;

namespace com.nortetor.cordage.readycloud.controllers
{
    /// <summary>
    /// Every method ignores its arguments and throws whatever CloudUnreachable.Error() builds, so
    /// no order, page or id is ever checked or returned.
    /// </summary>
    public class OrderController
    {
        public Order get(long organizationId, string token, long id)
        {
            throw CloudUnreachable.Error();
        }

        public ReadyCloudPage getPage(long organizationId, string token, int pageNum, int limit, java.util.Map filters, string orderBy, bool fullContent)
        {
            throw CloudUnreachable.Error();
        }

        public Order create(long organizationId, string token, Order order, bool skipDuplicates)
        {
            throw CloudUnreachable.Error();
        }

        public Order createReturnOrder(long organizationId, string token, Order order)
        {
            throw CloudUnreachable.Error();
        }

        public void update(long organizationId, string token, Order order)
        {
            throw CloudUnreachable.Error();
        }

        public void delete(long organizationId, string token, long id)
        {
            throw CloudUnreachable.Error();
        }
    }
}
