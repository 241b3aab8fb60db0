using System;
using Xunit;
using Xunit.Abstractions;

namespace Shipping.Tests
{
    public class ZzProbeDataTests
    {
        private readonly ITestOutputHelper _out;
        public ZzProbeDataTests(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void ProbeOrderMapCtor()
        {
            try
            {
                var m = new ReadyShipper.Model.Import.OrderMap();
                _out.WriteLine("constructed " + m.Name);
            }
            catch (Exception e)
            {
                _out.WriteLine(e.ToString());
            }
        }

        [Fact]
        public void ProbeUninit()
        {
            var vm = (ReadyShipper.ViewModels.Import.ImportViewModel)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(ReadyShipper.ViewModels.Import.ImportViewModel));
            vm.CurrentPage = ReadyShipper.Enumerators.ImportMapWizardPages.Options;
            _out.WriteLine(vm.GetNextWizardPage().ToString());
        }
    }
}
