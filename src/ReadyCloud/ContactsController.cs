using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model.Addresses;
using CordageContactController = com.nortetor.cordage.readycloud.controllers.ContactController;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Loads the organization's address book through the engine's cloud client. Without a
    /// session nothing is requested.
    /// </summary>
    public class ContactsController
    {
        public static ContactsController Instance { get; } = new ContactsController();

        private readonly CordageContactController _cordageClient = new CordageContactController();

        private ContactsController()
        {
        }

        /// <summary>
        /// Null without a session or once cancelled; download failures are thrown after the
        /// retries.
        /// </summary>
        public async Task<NativeContact> GetAsync(long id, byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var contact = await ReadyCloudApi.CallWithRetriesAsync(
                () => _cordageClient.get(Session.CurrentSession.OrganizationId, Session.CurrentSession.Token, id), retries, cancelSource);
            return contact == null ? null : new NativeContact(contact);
        }

        /// <summary>
        /// One page of the contacts matching the filters; pageNum counts from 1.
        /// </summary>
        public async Task<ReadyCloudPage> DownloadPageAsync(int pageNum, int limit, IReadOnlyDictionary<string, string> filters, string orderBy,
            byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var javaFilters = filters.ToJavaHashMap();
            return await ReadyCloudApi.CallWithRetriesAsync(
                () => _cordageClient.getPage(Session.CurrentSession.OrganizationId, Session.CurrentSession.Token, pageNum, limit, javaFilters, orderBy),
                retries, cancelSource);
        }
    }
}
