using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ReadyShipper.Controllers;
using ReadyShipper.Model;
using ReadyShipper.Model.Folders;
using ReadyShipper.Utils.Collections;
using Xunit;
using Xunit.Abstractions;

namespace Shipping.Tests
{
    public class ZzProbeCoreTests
    {
        readonly ITestOutputHelper _out;
        public ZzProbeCoreTests(ITestOutputHelper o) { _out = o; }

        class FakeCtl : OrdersTableController
        {
            public override Task<Order> GetEntityByIndexAsync(ICompactFolder<Order> folder, int index, byte retries, CancellationTokenSource cancelSource) => Task.FromResult<Order>(null);
        }
        class FakeFolder : CompactOrderFolder
        {
            public override string Title => "f";
            public override int? ItemsCount => 5;
        }

        [Fact]
        public void ProbeUninit()
        {
            var c = (FakeCtl)RuntimeHelpers.GetUninitializedObject(typeof(FakeCtl));
            var f = (FakeFolder)RuntimeHelpers.GetUninitializedObject(typeof(FakeFolder));
            _out.WriteLine(f.IsInitialized.ToString());
            f.ItemsCountChanged += (s, a) => { };
            c.PageDownloaded += (s, a) => { };
        }

        [Fact]
        public void ProbeBulk()
        {
            var b = new ConcurrentBulkObservableCollection<int>();
            b.CollectionChanged += (s, e) => _out.WriteLine(e.Action.ToString());
            b.Add(1);
            b.Add(2);
            b.Remove(1);
            _out.WriteLine(string.Join(",", b.ToArray()));
        }

        [Fact]
        public void ProbeSettings()
        {
            var x = ReadyShipper.Cordage.Settings.Settings7.Instance;
        }
    }
}
