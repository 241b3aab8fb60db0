// Stand-in for the shipping engine (com.nortetor.*): reads and writes packagings at the cloud order service; it reaches no server, so every request fails.
using com.nortetor.cordage.packagings;
using com.nortetor.cordage.readycloud.responses;

namespace com.nortetor.cordage.readycloud.controllers
{
    public class PackagingController
    {
        public Packaging get(long organizationId, string token, long id)
        {
            throw CloudUnreachable.Error();
        }

        public ReadyCloudPage getPage(long organizationId, string token, int pageNum, int limit, java.util.Map filters, string orderBy, bool fullContent)
        {
            throw CloudUnreachable.Error();
        }

        public Packaging create(long organizationId, string token, Packaging packaging)
        {
            throw CloudUnreachable.Error();
        }

        public void update(long organizationId, string token, Packaging packaging)
        {
            throw CloudUnreachable.Error();
        }

        public void delete(long organizationId, string token, long id)
        {
            throw CloudUnreachable.Error();
        }
    }
}
