/*
 * Exposes an order's message and custom terms text as plain strings over NativeDBString values,
 * plus matching IsXSet flags, all resolved through the base section by caller member name.
 */
using System;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Model;
using ReadyShipper.Utils.Collections;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public class MessagesViewModel : InspectorOrderSectionViewModel
    {
        public string Message
        {
            // The caller name "Message" selects the entity property and registers this getter for
            // refresh.
            get =>
                GetValue<NativeDBString>()
                        .ToString();
            set
            {
                // An ordinal match skips both the write and the notification.
                if (string.Equals(Message, value, StringComparison.Ordinal))
                    return;

                SetValue(new NativeDBString(value));
                // Notifies at once, while the write itself completes inside a started task.
                OnPropertyChanged(nameof(Message));
            }
        }

        public string CustomTermsAndConditions
        {
            get =>
                GetValue<NativeDBString>()
                        .ToString();
            set
            {
                if (string.Equals(CustomTermsAndConditions, value, StringComparison.Ordinal))
                    return;

                SetValue(new NativeDBString(value));
                OnPropertyChanged(nameof(CustomTermsAndConditions));
            }
        }

        /// <summary>
        /// IsSet strips "Is" and "Set" from the caller name, so this checks "Message".
        /// </summary>
        public bool IsMessageSet => IsSet<NativeDBString>();
        public bool IsCustomTermsAndConditionsSet => IsSet<NativeDBString>();

        public MessagesViewModel() {}

        public MessagesViewModel(
                BulkObservableCollection<Order> orders,
                ConcurrentBulkObservableCollection<IssueRootViewModel> issues)
                : base(orders, issues)
        {
        }
    }
}
