using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using com.nortetor.cordage.readycloud.responses;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ViewModels.Dialogs.Progress;
using CordagePackaging = com.nortetor.cordage.packagings.Packaging;
using CordagePackagingController = com.nortetor.cordage.readycloud.controllers.PackagingController;

namespace ReadyShipper.ReadyCloud.Packagings
{
    /// <summary>
    /// Loads, creates, saves and deletes packagings through the engine's cloud client for the
    /// signed-in organization, keeping the packaging buffer in step, and removes duplicate
    /// packagings. Without a session nothing is requested.
    /// </summary>
    public class PackagingController
    {
        /// <summary>
        /// The service gives at most 100 packagings a page.
        /// </summary>
        private const int DuplicatesSearchPageSize = 100;

        public static PackagingController Instance { get; } = new PackagingController();

        /// <summary>
        /// The engine's cloud client for packagings, which the engine is handed at start.
        /// </summary>
        public CordagePackagingController CordageClient { get; } = new CordagePackagingController();

        /// <summary>
        /// Progress of FindAndRemoveDuplicatesAsync, shown in the progress dialog.
        /// </summary>
        public ProgressIndicationViewModel DuplicatesSearchProgress { get; } = new ProgressIndicationViewModel("Packagings", "Searching for duplicate packagings ...");

        private PackagingController()
        {
        }

        private static long OrganizationId => Session.CurrentSession.OrganizationId;

        private static string Token => Session.CurrentSession.Token;

        /// <summary>
        /// Null without a session or once cancelled; download failures are thrown after the
        /// retries.
        /// </summary>
        public async Task<Packaging> GetAsync(long id, byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var packaging = await ReadyCloudApi.CallWithRetriesAsync(() => CordageClient.get(OrganizationId, Token, id), retries, cancelSource);
            return packaging == null ? null : Buffer(packaging);
        }

        /// <summary>
        /// One page of the packagings matching the filters; pageNum counts from 1. With
        /// fullContent the packagings come with the page and are buffered.
        /// </summary>
        public async Task<ReadyCloudPage> DownloadPageAsync(int pageNum, int limit, IReadOnlyDictionary<string, string> filters, string orderBy,
            bool fullContent, byte retries, CancellationTokenSource cancelSource)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            var page = await ReadyCloudApi.CallWithRetriesAsync(
                () => CordageClient.getPage(OrganizationId, Token, pageNum, limit, filters.ToJavaHashMap(), orderBy, fullContent), retries, cancelSource);

            if (fullContent)
            {
                page?.getResults().ToNativeList<CordagePackaging>().ForEach(packaging => Buffer(packaging));
            }

            return page;
        }

        /// <summary>
        /// Stores a new packaging made from the template; null when it could not be stored.
        /// </summary>
        public Task<Packaging> CreateAsync(CordagePackaging template)
        {
            return Task.Run(() => Create(template));
        }

        public Packaging Create(CordagePackaging packaging)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return null;
            }

            try
            {
                return PackagingBuffer.Instance.Rebuffer(CordageClient.create(OrganizationId, Token, packaging));
            }
            catch (Exception ex)
            {
                ex.Log("Failed to create packaging.");
                return null;
            }
        }

        /// <summary>
        /// Saves the packaging's changes; failures are thrown.
        /// </summary>
        public void Update(Packaging packaging)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return;
            }

            CordageClient.update(OrganizationId, Token, packaging.CordagePackaging);
            packaging.CordagePackaging.setDirty(false);
        }

        public void Delete(long id)
        {
            if (!Session.CurrentSession.IsValid)
            {
                return;
            }

            CordageClient.delete(OrganizationId, Token, id);
            PackagingBuffer.Instance.Remove(id);
        }

        /// <summary>
        /// A failed delete is logged.
        /// </summary>
        public Task DeleteAsync(long id)
        {
            return Task.Run(() =>
            {
                try
                {
                    Delete(id);
                }
                catch (Exception ex)
                {
                    ex.Log($"Failed to delete packaging {id}.");
                }
            });
        }

        /// <summary>
        /// Reads every packaging of the organization and deletes all but the first of those alike
        /// in name, type, size and weight. DuplicatesSearchProgress counts the packagings read and
        /// then the duplicates deleted. Stops between requests once cancelled.
        /// </summary>
        public Task FindAndRemoveDuplicatesAsync(long orgId, string token, CancellationTokenSource cancelSource)
        {
            return Task.Run(() =>
            {
                try
                {
                    var packagings = new List<CordagePackaging>();
                    ReadyCloudPage page;
                    var pageNum = 1;
                    do
                    {
                        if (cancelSource?.IsCancellationRequested == true)
                        {
                            return;
                        }

                        page = CordageClient.getPage(orgId, token, pageNum++, DuplicatesSearchPageSize, new java.util.HashMap(), null, true);
                        var results = page.getResults().ToNativeList<CordagePackaging>();
                        packagings.AddRange(results);
                        DuplicatesSearchProgress.Reset(page.getFullCount());
                        DuplicatesSearchProgress.SetTo(packagings.Count);
                        if (results.Count == 0)
                        {
                            break;
                        }
                    }
                    while (packagings.Count < page.getFullCount());

                    var duplicates = packagings
                        .GroupBy(p => string.Join("|", p.getName(), p.getPackageType(), p.getLength(), p.getWidth(), p.getHeight(), p.getWeight()))
                        .SelectMany(group => group.Skip(1))
                        .ToList();

                    Log.Info("Found {0} packaging duplicates.", duplicates.Count);
                    DuplicatesSearchProgress.Reset(duplicates.Count);
                    foreach (var duplicate in duplicates)
                    {
                        if (cancelSource?.IsCancellationRequested == true)
                        {
                            return;
                        }

                        var id = duplicate.getReadyCloudId().longValue(0);
                        CordageClient.delete(orgId, token, id);
                        PackagingBuffer.Instance.Remove(id);
                        DuplicatesSearchProgress.Increase();
                    }
                }
                catch (Exception ex)
                {
                    ex.Log("Failed to remove packaging duplicates.");
                }
            });
        }

        /// <summary>
        /// A packaging with unsaved changes keeps its buffered copy.
        /// </summary>
        private static Packaging Buffer(CordagePackaging packaging)
        {
            var buffered = PackagingBuffer.Instance.GetPackagingById(packaging.getReadyCloudId().longValue(0));
            if (buffered?.CordagePackaging?.isDirty() == true)
            {
                return buffered;
            }

            return PackagingBuffer.Instance.Rebuffer(packaging);
        }
    }
}
