using System.Collections.Concurrent;
using System.Linq;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model.Packagings;
using ReadyShipper.ReadyCloud.Events;
using CordagePackaging = com.nortetor.cordage.packagings.Packaging;

namespace ReadyShipper.Model.Buffers
{
    /// <summary>
    /// The packagings loaded from the online service, one wrapper per id, shared with the engine
    /// through CordageBuffer. Changes to a buffered packaging are offered to UpdateRequested.
    /// </summary>
    public class PackagingBuffer
    {
        private readonly ConcurrentDictionary<long, Packaging> _packagings = new ConcurrentDictionary<long, Packaging>();

        public static PackagingBuffer Instance { get; } = new PackagingBuffer();

        public com.nortetor.cordage.buffers.PackagingBuffer CordageBuffer { get; } = new com.nortetor.cordage.buffers.PackagingBuffer();

        public event UpdateRequestedEventHandler<Packaging> UpdateRequested;

        private PackagingBuffer()
        {
        }

        public Packaging GetPackagingById(long id)
        {
            return _packagings.TryGetValue(id, out var packaging) ? packaging : null;
        }

        /// <summary>
        /// The first buffered packaging with that name, or null.
        /// </summary>
        public Packaging GetPackagingByName(NativeDBString name)
        {
            return _packagings.Values.FirstOrDefault(packaging => Equals(packaging.Name, name));
        }

        /// <summary>
        /// A packaging already buffered takes the downloaded one as its new source; returns the
        /// buffered wrapper.
        /// </summary>
        public Packaging Rebuffer(CordagePackaging cordagePackaging)
        {
            var id = cordagePackaging.getReadyCloudId().longValue(0);
            var packaging = _packagings.GetOrAdd(id, key => new Packaging(cordagePackaging));
            packaging.ChangeSource(cordagePackaging);
            CordageBuffer.put(id, cordagePackaging);
            return packaging;
        }

        public void Remove(long id)
        {
            _packagings.TryRemove(id, out _);
            CordageBuffer.remove(id);
        }

        public void RequestUpdate(Packaging packaging)
        {
            if (packaging?.ReadyCloudId is long id && GetPackagingById(id) == packaging)
            {
                UpdateRequested?.Invoke(packaging);
            }
        }
    }
}
