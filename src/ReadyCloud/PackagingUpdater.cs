using System;
using System.Linq;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ReadyCloud.Packagings;
using ReadyShipper.Utils.Updater;

namespace ReadyShipper.ReadyCloud
{
    /// <summary>
    /// Saves changed packagings in the background, once no new change has come for a few
    /// seconds. A failed save is logged.
    /// </summary>
    public class PackagingUpdater : Updater<Packaging>
    {
        public static PackagingUpdater Instance { get; } = new PackagingUpdater();

        private PackagingUpdater() : base(3000)
        {
        }

        public void Update(Packaging packaging)
        {
            Update(packaging, UpdaterAction.Update);
        }

        /// <summary>
        /// True while a packaging with this id waits to be saved or is being saved.
        /// </summary>
        public bool IsInQueueById(long id)
        {
            return LockAndRead(x => _subjectsWithDelay.Keys.Concat(_processingEntries.Select(p => p.Target)).Any(p => p.ReadyCloudId == id));
        }

        protected override void CreateTarget(Packaging target)
        {
            PackagingController.Instance.Create(target.CordagePackaging);
        }

        protected override void UpdateTarget(Packaging target)
        {
            try
            {
                PackagingController.Instance.Update(target);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to save packaging {target.Name}.");
            }
        }

        protected override void DeleteTarget(Packaging target)
        {
            try
            {
                PackagingController.Instance.Delete(target.ReadyCloudId ?? 0);
            }
            catch (Exception ex)
            {
                ex.Log($"Failed to delete packaging {target.Name}.");
            }
        }
    }
}
