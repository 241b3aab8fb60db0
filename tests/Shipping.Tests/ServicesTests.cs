/*
 * Tests the order service's checks before combining orders' items and before breaking a
 * combination up. Each check returns whether the action is allowed and sets the ref message only
 * on refusal. Orders wrap the engine's orders through Bare, and Relations reaches the engine
 * order's private child relations to mark one order split and one combined.
 */
using System.Collections.Generic;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.util.dbtypes;
using ReadyShipper.Services;
using Xunit;
using Order = ReadyShipper.Model.Order;
using CordageOrder = com.nortetor.cordage.orders.Order;
using static Shipping.Tests.DataTestSupport;

namespace Shipping.Tests
{
    public class ItemsCombiningTests
    {
        [Theory]
        [InlineData("one order", "Please select a few orders to combine items.")]
        [InlineData("same order twice", "Can't combine same order.")]
        [InlineData("empty order", "Can't combine with empty order.")]
        [InlineData("other ship-to", "All orders should have the same shipping addresses.")]
        [InlineData("ship-to differs in case only", null)]
        public void IsItemsCombiningAccepted_NeedsTwoDistinctFilledOrdersWithOneShipTo(string selection, string error)
        {
            var first = Wrap(ShipTo("Main St 1", "Springfield"));
            // There is one case per refusal, plus three orders whose ship-to differs only in
            // letter case; that case is accepted, so addresses compare ignoring case.
            var orders = selection switch
            {
                "one order" => new List<Order> { first },
                "same order twice" => new List<Order> { first, first },
                "empty order" => new List<Order> { first, Bare<Order>() },
                "other ship-to" => new List<Order> { first, Wrap(ShipTo("Main St 2", "Springfield")) },
                _ => new List<Order> { first, Wrap(ShipTo("MAIN ST 1", "springfield")), Wrap(ShipTo("main st 1", "SPRINGFIELD")) },
            };
            // Stays null when the orders are accepted.
            string message = null;

            var accepted = CoreOrderService.IsItemsCombiningAccepted(orders, ref message);

            Assert.Equal(error == null, accepted);
            Assert.Equal(error, message);
        }

        [Fact]
        public void IsBreakUpItemsCombiningAccepted_NeedsACombinedChild()
        {
            var split = ShipTo("Main St 1", "Springfield");
            // A SPLIT relation alone is refused; the COMBINE relation makes an order that can be
            // broken up.
            Relations(split).Add(new OrderRelation(OrderRelationType.SPLIT, 7));
            var combined = ShipTo("Main St 1", "Springfield");
            Relations(combined).Add(new OrderRelation(OrderRelationType.COMBINE, 8));
            string emptyError = null, splitError = null, combinedError = null;

            // A null order is refused with its own message.
            Assert.False(CoreOrderService.IsBreakUpItemsCombiningAccepted(null, ref emptyError));
            Assert.False(CoreOrderService.IsBreakUpItemsCombiningAccepted(Wrap(split), ref splitError));
            Assert.True(CoreOrderService.IsBreakUpItemsCombiningAccepted(Wrap(combined), ref combinedError));

            Assert.Equal("Can't break up an empty order.", emptyError);
            Assert.Equal("Selected order does not have any child relationships to break up.", splitError);
            Assert.Null(combinedError);
        }

        private static Order Wrap(CordageOrder order)
        {
            return Bare<Order>(("_source", order));
        }

        private static CordageOrder ShipTo(string street, string city)
        {
            var order = new CordageOrder();
            order.getShippingAddress().setAddress1(DBString.of(street));
            order.getShippingAddress().setCity(DBString.of(city));
            return order;
        }

        // The cloud service records which orders an order was split or combined into; the
        // engine's order keeps them in this list.
        private static List<OrderRelation> Relations(CordageOrder order)
        {
            return (List<OrderRelation>)typeof(CordageOrder)
                .GetField("_childRelations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(order);
        }
    }
}
