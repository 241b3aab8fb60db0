/*
 * User-facing texts: the application caption, prompts about a second launch and about losing
 * unsaved changes, and validation messages nested by the order operation they check, reached as
 * Messages.Validation.Operation.Name. All are const fields, so the compiler copies each value into
 * every caller that uses it, and a caller in another assembly keeps the old text until it is
 * rebuilt.
 */
namespace ReadyShipper.Constants
{
    public static class Messages
    {
        public const string DEFAULT_CAPTION = "ReadyShipper X";
        public const string RSX_IS_ALREADY_LAUNCHED = "ReadyShipper X is already launched.";
        /// <summary>
        /// Joining two literals still yields a compile-time constant: the plain already-launched
        /// text followed by a question about continuing anyway.
        /// </summary>
        public const string RSX_IS_ALREADY_LAUNCHED_DEV = "ReadyShipper X is already launched." + " Continue? (not recommended)";
        public const string IGNORE_UNSAVED_CHANGES = "Are you sure you want to close and lose unsaved changes?";

        public static class Validation
        {
            /// <summary>
            /// Each nested class holds the texts for one operation, so names such as EmptyOrder
            /// only need to be unique within their own group.
            /// </summary>
            public static class BreakUpItemsCombining
            {
                public const string EmptyOrder = "Can't break up an empty order.";
                public const string NoRelationships = "Selected order does not have any child relationships to break up.";
            }
            public static class ItemsCombining
            {
                public const string EmptySet = "Please select a few orders to combine items.";
                public const string DuplicatesFound = "Can't combine same order.";
                public const string EmptyOrdersFound = "Can't combine with empty order.";
                public const string DifferentShippingAddressFound = "All orders should have the same shipping addresses.";
            }
            /// <summary>
            /// Texts for combining a split order back into its master, per the wording of
            /// MasterIsNotParent and NotSplitRelation.
            /// </summary>
            public static class OrderCombination
            {
                public const string EmptyMaster = "Master Order is required.";
                public const string EmptyChild = "Child Order is required.";
                public const string MasterIsNotParent = "The split order can only be combined back into the original order.";
                public const string NotSplitRelation = "The split order should have a SPLIT relation type.";
            }
        }
    }
}
