using ReadyShipper.Model;
using ReadyShipper.ViewModels.Insurance.InsureShield;
using Xunit;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    /// <summary>
    /// The InsureShield claim form. Its view model derives from PropertyNotifier, whose
    /// constructor needs WPF, so it is taken without running constructors.
    /// </summary>
    public class ClaimTests
    {
        // A box with no engine box gets a blank claim, which has no claim details.
        [Fact]
        public void Claim_ForAnEmptyBox_ShowsNoQuantity_AndTakesTypedValuesWithoutFailing()
        {
            var claim = Bare<ClaimViewModel>();
            claim.Load(Bare<Box>());

            Assert.Null(claim.Quantity);
            claim.Quantity = "2";
            claim.MerchandiseAmount = "10.00 USD";

            Assert.Null(claim.MerchandiseAmount);
        }
    }
}
