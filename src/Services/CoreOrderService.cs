/*
 * Wraps the core com.nortetor.orders.CoreOrderService calls for combining orders, combining items
 * and breaking item combinations up. Each operation has a matching Is...Accepted check that
 * returns false and puts a message for the user in the ref error argument, so callers run the
 * check before the operation. Combine also keeps the main window table in step with OrderBuffer
 * after the core call.
 */
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Model.Buffers;
using ReadyShipper.Utils;
using ReadyShipper.Windows.Main;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReadyShipper.Services
{
    public static class CoreOrderService
    {
        /// <summary>
        /// Runs the core combine, then removes the child's row from the main window table if
        /// OrderBuffer no longer holds the child id. That check runs whether or not the combine
        /// succeeded, and the core result is returned unchanged.
        /// </summary>
        public static bool Combine(long masterId, long childId)
        {
            var success = com.nortetor.orders.CoreOrderService.combine(masterId, childId);

            if (!OrderBuffer.Instance.ContainsId(childId))
            {
                MainWindow.Instance.DeleteOrderFromTable(childId);
            }

            return success;
        }

        public static bool IsCombinationAccepted(Order master, Order child, ref string error)
        {
            // Each key is a test and each value is the message used when that test fails. The two
            // null checks are listed before the tests that dereference the child and read its
            // parent ids and parent relations.
            var checkers = new Dictionary<Func<Order, Order, bool>, string>
            {
                {(m, ch) => m?.CordageOrder != null, "Master Order is required." },
                {(m, ch) => ch?.CordageOrder != null, "Child Order is required." },
                {(m, ch) => ch.ParentOrderIds.Select(x=>x.AsLong()).Contains(m.ReadyCloudId), "The split order can only be combined back into the original order."},
                {(m,ch) => ch.CordageOrder.getParentRelations().ToNativeList().Any(x=>x.getRelationType().equals(com.nortetor.cordage.orders.OrderRelationType.SPLIT)), "The split order should have a SPLIT relation type." }
            };

            // The first failing test sets error and ends the check; when every test passes, error
            // is left as it was. For example, a child whose ParentOrderIds lack
            // master.ReadyCloudId fails the third test.
            foreach (var checker in checkers)
            {
                if (checker.Key(master, child))
                {
                    continue;
                }

                error = checker.Value;
                return false;
            }

            return true;
        }

        public static bool CombineItems(long masterId, List<long> childIds)
        {
            return com.nortetor.orders.CoreOrderService.combineItems(masterId, childIds.ToArray());
        }

        public static bool IsItemsCombiningAccepted(List<Order> orders, ref string error)
        {
            if (orders.Count <= 1)
            {
                error = "Please select a few orders to combine items.";
                return false;
            }
            // Duplicates are found by Order equality, so the same order selected twice fails here.
            if (orders.Distinct().Count()!= orders.Count)
            {
                error = "Can't combine same order.";
                return false;
            }

            if (orders.Count(x=>!x.IsEmpty)!= orders.Count)
            {
                error = "Can't combine with empty order.";
                return false;
            }

            var first = orders.First();
            var rest = orders.Skip(1).ToList();
            var firstShippingAddress = first.CordageOrder.getShippingAddress();

            // Every address is compared against the first order's address with equalsIgnoreCase.
            // Orders at "A", "a", "A" pass, while "A", "A", "B" fail on the third order.
            if (!rest.All(x => firstShippingAddress.equalsIgnoreCase(x.CordageOrder.getShippingAddress())))
            {
                error = "All orders should have the same shipping addresses.";
                return false;
            }
            return true;
        }

        public static List<long> BreakUpItemsCombining(long masterId)
        {
            return com.nortetor.orders.CoreOrderService.breakUpItemsCombining(masterId).ToList();
        }

        public static bool IsBreakUpItemsCombiningAccepted(Order order, ref string error)
        {
            if (order == null|| order.IsEmpty)
            {
                error = "Can't break up an empty order.";
                return false;
            }
            // An order with no child ids for the COMBINE relation has nothing to break up.
            if (order.CordageOrder.getChildOrderIds(com.nortetor.cordage.orders.OrderRelationType.COMBINE).size()==0)
            {
                error = "Selected order does not have any child relationships to break up.";
                return false;
            }
            return true;
        }
    }
}
