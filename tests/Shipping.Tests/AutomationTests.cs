/*
 * Checks ActionViewModel's token text: parsing trims each comma-separated item and keeps empty
 * ones, blank or null text gives null, and joined tokens read back with a comma and one space.
 */
using System.Collections.ObjectModel;
using ReadyShipper.ViewModels.Automation.Rules;
using Xunit;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class ActionTokensTests
    {
        [Theory]
        [InlineData("red", new[] { "red" })]
        [InlineData(" red , blue,,x ", new[] { "red", "blue", "", "x" })]
        [InlineData("   ", null)]
        [InlineData(null, null)]
        public void ParseTokens_SplitsOnCommasAndTrims(string value, string[] tokens)
        {
            var action = Bare<ActionViewModel>();

            Assert.Equal(tokens, action.ParseTokens(value)?.ToArray());
        }

        [Fact]
        public void SelectedTokens_ReadBackAsTheTextTheyCameFrom()
        {
            var action = Bare<ActionViewModel>();
            // The two spaces after the comma are trimmed away, so the joined text shows only one.
            action.SelectedTokens = new ObservableCollection<string>(action.ParseTokens("gift,  rush"));

            Assert.Equal("gift, rush", action.GetSelectedTokensString());
        }
    }
}
