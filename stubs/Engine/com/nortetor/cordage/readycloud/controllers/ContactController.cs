// Stand-in for the shipping engine (com.nortetor.*): reads contacts at the cloud order service; it reaches no server, so every request fails.
using com.nortetor.cordage.readycloud.models;
using com.nortetor.cordage.readycloud.responses;

namespace com.nortetor.cordage.readycloud.controllers
{
    public class ContactController
    {
        public Contact get(long organizationId, string token, long id)
        {
            throw CloudUnreachable.Error();
        }

        public ReadyCloudPage getPage(long organizationId, string token, int pageNum, int limit, java.util.Map filters, string orderBy)
        {
            throw CloudUnreachable.Error();
        }
    }
}
