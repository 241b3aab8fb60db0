/*
 * Binds the paged folder loading of CompactTableController to contacts by forwarding both the
 * entity and page downloads to the shared ContactsController instance.
 */
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model.Addresses;
using ReadyShipper.ReadyCloud;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ReadyShipper.Controllers {
    public class ContactsTableController : CompactTableController<NativeContact> {
        protected override async Task<NativeContact> GetEntityAsync(long id, byte retries, CancellationTokenSource cancelSource) {
            return await ContactsController.Instance.GetAsync(id, retries, cancelSource);
        }
        protected override async Task<ReadyCloudPage> DownloadEntityPageAsync(int pageNum, int limit,
            IReadOnlyDictionary<string, string> filters, string orderBy,
            bool fullContent, byte retries, CancellationTokenSource cancelSource) {
            // fullContent is not forwarded, so contact pages are requested the same way whether or
            // not full content is asked for.
            return await ContactsController.Instance.DownloadPageAsync(pageNum, limit, filters, orderBy,
                retries, cancelSource);
        }
    }
}
