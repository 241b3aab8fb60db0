/*
 * Turns a list of orders into a two-level list of issues for display. IssuesTreeBuilder builds a
 * tree of NativeOrderIssue nodes. MakeChildIssuesList walks it recursively: every node with
 * IsRootOfIssues becomes a key in _expandedNativeIssues, and its direct leaf children become that
 * key's list. MakeFrom wraps each non-empty group in an IssueRootViewModel, or a single OkOrder
 * entry when there are none, and swaps the whole set into RootIssues. Every rebuild or clear ends
 * by raising ContentChanged, which re-notifies the two computed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.nortetor.cordage.plugins.genie;
using ReadyShipper.Model;
using ReadyShipper.Model.Builders;
using ReadyShipper.Utils;
using ReadyShipper.Utils.Collections;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector.Sections
{
    public class GenieViewModel : PropertyNotifier
    {
        private bool _isOk = true;

        public event Action ContentChanged;

        /// <summary>
        /// Keyed by issue node. A nested root gets its own entry, so its leaves never appear in the
        /// parent's list.
        /// </summary>
        private readonly Dictionary<NativeOrderIssue, List<NativeOrderIssue>> _expandedNativeIssues = new Dictionary<NativeOrderIssue, List<NativeOrderIssue>>();

        public ConcurrentBulkObservableCollection<IssueRootViewModel> RootIssues { get; } = new ConcurrentBulkObservableCollection<IssueRootViewModel>();

        public bool IsOk
        {
            get => _isOk;

            set
            {
                if (_isOk == value) return;
                _isOk = value;
                OnPropertyChanged(nameof(IsOk));
            }
        }

        /// <summary>
        /// Snapshots RootIssues with ToList before enumerating, then counts the issues under all
        /// roots together.
        /// </summary>
        public int IssuesSecondLevelCount => RootIssues
            .ToList()
            .SelectMany(p => p.Issues)
            .Count();

        /// <summary>
        /// Collects the non-null CordageOrderIssue of every second-level issue, converts them to a
        /// Java list for getIssueMask, and reports true only when the bit with value 8 is clear in
        /// the combined mask.
        /// </summary>
        public bool NoErrors => (GenieIssue.getIssueMask(
            UtilsHelper.ToJavaList(
                RootIssues.ToList()
                    .SelectMany(p => p.Issues)
                    .Where(p => p.CordageOrderIssue != null),
                p => p.CordageOrderIssue))
            & 8) == 0;

        public GenieViewModel()
        {
            // Both properties are computed and have no setter, so this handler is their only
            // change notification.
            ContentChanged += () =>
            {
                OnPropertyChanged(nameof(IssuesSecondLevelCount));
                OnPropertyChanged(nameof(NoErrors));
            };
        }

        public virtual void MakeFrom(List<Order> orders)
        {
            var tree = IssuesTreeBuilder.Instance.Build(orders);

            // Must run before the walk, because MakeChildIssuesList uses Dictionary.Add, which
            // throws on a key left from an earlier build.
            _expandedNativeIssues.Clear();

            foreach (var root in tree)
                MakeChildIssuesList(root);

            var newRootIssues = new List<IssueRootViewModel>();

            foreach (var item in _expandedNativeIssues)
            {
                // A root whose children are all nested roots ends up with an empty list. Example:
                // A has root child B and leaf x, and B has leaf y; this gives A:[x] and B:[y]. If
                // A had only B, A:[] is skipped here.
                if (item.Value.Count == 0)
                    continue;

                var viewModel = new IssueRootViewModel(item.Key);

                foreach (var issue in item.Value)
                    viewModel.Issues.Add(issue);

                newRootIssues.Add(viewModel);
            }

            // Evaluated before the OkOrder entry is added, so that placeholder never counts as an
            // issue.
            IsOk = newRootIssues.Count == 0;

            if (IsOk)
                newRootIssues.Add(IssueRootViewModel.OkOrder(orders));

            RootIssues.ResetTo(newRootIssues);

            ContentChanged?.Invoke();
        }

        public virtual void Clear()
        {
            IsOk = true;
            _expandedNativeIssues.Clear();
            RootIssues.RemoveAll(false);
            ContentChanged?.Invoke();
        }

        public virtual void MakeOrdersAreOkay(List<Order> orders)
        {
            IsOk = true;
            _expandedNativeIssues.Clear();

            RootIssues.ResetTo(IssueRootViewModel.OkOrder(orders));

            ContentChanged?.Invoke();
        }

        private void MakeChildIssuesList(NativeOrderIssue root)
        {
            var list = new List<NativeOrderIssue>();
            // Add throws if the same node is reached twice in one walk.
            _expandedNativeIssues.Add(root, list);

            foreach (var issue in root.ChildIssues)
            {
                if (issue.IsRootOfIssues)
                    MakeChildIssuesList(issue);
                else
                    list.Add(issue);
            }
        }
    }
}
