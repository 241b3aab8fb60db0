using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    /// <summary>
    /// One row of the genie list: a title (the order, box or item the issues belong to) and its
    /// issues.
    /// </summary>
    public class IssueRootViewModel : PropertyNotifier
    {
        private string _title;
        private ObservableCollection<NativeOrderIssue> _issues = new ObservableCollection<NativeOrderIssue>();

        public IssueRootViewModel()
        {
        }

        /// <summary>
        /// The row of a root issue takes its title from the root; the caller adds the issues.
        /// </summary>
        public IssueRootViewModel(NativeOrderIssue root)
        {
            Title = root.Description;
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ObservableCollection<NativeOrderIssue> Issues
        {
            get => _issues;
            set
            {
                if (Equals(_issues, value))
                    return;
                _issues = value;
                OnPropertyChanged(nameof(Issues));
            }
        }

        /// <summary>
        /// The single row shown when the orders have no issues. Its issue names no field, so it
        /// marks nothing and leads nowhere.
        /// </summary>
        public static IssueRootViewModel OkOrder(List<Order> orders)
        {
            return new IssueRootViewModel
            {
                Title = orders.Count == 1 ? $"Order {orders.First().OrderNumber}" : $"{orders.Count} orders",
                Issues = new ObservableCollection<NativeOrderIssue>
                {
                    new NativeOrderIssue
                    {
                        Description = orders.Count == 1 ? "The order has no issues." : "The orders have no issues.",
                        PropertyNames = new List<string>()
                    }
                }
            };
        }
    }
}
