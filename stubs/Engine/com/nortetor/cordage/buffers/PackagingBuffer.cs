// Stand-in for the shipping engine (com.nortetor.*): the packagings the program has loaded, by cloud id, for the engine to look up.
using System.Collections.Concurrent;
using com.nortetor.cordage.packagings;

namespace com.nortetor.cordage.buffers
{
    public class PackagingBuffer
    {
        private readonly ConcurrentDictionary<long, Packaging> _packagings = new ConcurrentDictionary<long, Packaging>();

        public Packaging get(long id) => _packagings.TryGetValue(id, out var packaging) ? packaging : null;
        public void put(long id, Packaging packaging) => _packagings[id] = packaging;
        public void remove(long id) => _packagings.TryRemove(id, out _);
    }
}
