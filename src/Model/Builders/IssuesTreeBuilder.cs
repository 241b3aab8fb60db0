/*
 * Turns order validation issues into display trees of NativeOrderIssue nodes, one root per order,
 * plus a leading "Common Issues" root when several orders are given. Build locks each order
 * through OrderBuffer, pulls its issues from the shipping module's UI provider and groups them per
 * underlying order, then FillIssuesByOrders splits each order's issues by subject: the order
 * itself, then its boxes, then its items. Issues whose message is shared across orders are moved
 * to the common root and removed from the per-order trees. GetHighestSeverityImage separately maps
 * an order's issue mask to an icon path.
 */
namespace ReadyShipper.Model.Builders
{
    using com.nortetor.cordage.orders;
    using com.nortetor.cordage.plugins.genie;
    using ikvm.extensions;
    using ReadyShipper.Model.Buffers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Service = com.nortetor.orders;

    public class IssuesTreeBuilder
    {
        // Singleton
        private static IssuesTreeBuilder _instance;
        public static IssuesTreeBuilder Instance
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                return _instance ?? (_instance = new IssuesTreeBuilder());
            }
        }

        /// <summary>
        /// Chooses the leaf description in MakeChild: the issue message when true, otherwise "In "
        /// plus the issue's reference location.
        /// </summary>
        public bool FilterByOrder { get; private set; } = true;

        public List<NativeOrderIssue> Build(IEnumerable<Model.Order> orders)
        {
            var issueDic = new Dictionary<Order, List<GenieIssue>>();

            foreach (var order in orders)
            {
                List<GenieIssue> currentIssues;

                // Issues are read while the buffer lock is held; the using block still releases it
                // when the loop continues past an order with no underlying order.
                using (var o = OrderBuffer.Lock(order.CordageOrder))
                {
                    if (o.Order == null)
                        continue;
                    currentIssues = RetrieveIssues(o.Order);
                }

                // RetrieveIssues returns null when there is no UI provider, so such orders still
                // get an entry with an empty list.
                currentIssues = currentIssues ?? new List<GenieIssue>();

                // Several model orders can wrap the same underlying order; their issues are merged
                // under one key rather than adding a duplicate key.
                if(! issueDic.ContainsKey(order.CordageOrder))
                    issueDic.Add(order.CordageOrder, currentIssues);
                else
                {
                    issueDic[order.CordageOrder].AddRange(currentIssues);
                }
            }

            return FillIssuesByOrders(issueDic);
        }

        private NativeOrderIssue MakeChild(GenieIssue issue, NativeOrderIssue parent)
        {
            return new NativeOrderIssue(issue, parent)
            {
                // if not groupping by order then keep the referece location for the description
                Description = FilterByOrder ? issue.getMessage() : "In " + issue.getReferenceLocation(),
                DisplayName = issue.field?.getDisplayName(),
                Image = GetSeverityImage((GenieIssue.Severity)issue.GetType().GetField("severity").GetValue(issue))
            };
        }

        private static NativeOrderIssue MakeRootNode(object subject, NativeOrderIssue parent)
        {
            // Group nodes carry no issue of their own and use an empty image, unlike leaves whose
            // image may be null for NONE.
            return new NativeOrderIssue(null, parent)
            {
                Description = GetSubjectsName(subject),
                DisplayName = null,
                Image = ""
            };
        }

        private static string GetSubjectsName(object subject)
        {
            if (subject is Order)
            {
                var order = subject as Order;
                return order.getDisplayName();
            }
            if (subject is OrderItem)
            {
                var item = subject as OrderItem;
                return "Item " + item.getPartNumber();
            }
            // Falls back to ToString for other subjects, such as the title strings passed in for
            // the common-issue groups.
            return subject.ToString();
        }

        public static GenieIssue.Severity GetHighestSeverity(int issueMask)
        {
            var severity = GenieIssue.Severity.NONE;

            // Flags are stored as follows:
            // private static final int ERROR = 1 << 3;
            // private static final int WARNING = 1 << 2;
            // private static final int INFO = 1 << 1;
            if ((issueMask & 0b1000) == 0b1000)
                severity = GenieIssue.Severity.ERROR;
            else if ((issueMask & 0b0100) == 0b0100)
                severity = GenieIssue.Severity.WARNING;
            else if ((issueMask & 0b0010) == 0b0010)
                severity = GenieIssue.Severity.INFO;
            return severity;
        }
        private string GetSeverityImage(GenieIssue.Severity severity)
        {
            // NONE maps to no image; any severity other than the four handled values throws.
            if (severity == GenieIssue.Severity.NONE)
                return null;
            if (severity == GenieIssue.Severity.ERROR)
                return "/ReadyShipper;component/Images/data_grid/error-icon@2x.png";
            if (severity == GenieIssue.Severity.WARNING)
                return "/ReadyShipper;component/Images/data_grid/warning.png";
            if (severity == GenieIssue.Severity.INFO)
                return "/ReadyShipper;component/Images/data_grid/info.png";
            throw new ArgumentException("severity");
        }

        public string GetHighestSeverityImage(Order o)
        {
            if (o == null)
                return null;
            // Any missing module, provider or issue list, or any exception while reading them,
            // yields null instead of an image.
            try
            {
                var issues = Service.CoreOrderService.getShippingModule(o)?.getShippingModuleUIProvider()?.getIssues(o);
                if (issues == null)
                    return null;
                var highestLevel = GetHighestSeverity(GenieIssue.getIssueMask(issues));
                return GetSeverityImage(highestLevel);
            }
            catch (Exception)
            {
                return null;
            }

        }

        protected class SubjectPair : Tuple<object, List<GenieIssue>>
        {
            public object Subject => Item1;
            public List<GenieIssue> Issues => Item2;

            public SubjectPair(object subject, List<GenieIssue> issues) : base(subject, issues) { }
        }

        private static bool SubjectsAreEqual(object firstSubject, object secondSubject)
        {
            // Subjects must be the same reference; when both are OrderItems the item must
            // additionally report being in the same box as itself.
            return firstSubject == secondSubject
                   && (!(firstSubject is OrderItem) || !(secondSubject is OrderItem) ||
                        ((OrderItem)firstSubject).inTheSameBox((OrderItem) secondSubject));
        }

        protected class CordageOrderPair : Tuple<Order, List<SubjectPair>>
        {
            public Order Order => Item1;
            public List<SubjectPair> Subjects => Item2;

            public SubjectPair this[object subject]
            {
                // Matches by reference and throws unless exactly one subject matches.
                get { return Subjects.Single(p => p.Subject == subject); }
            }

            public CordageOrderPair(Order order, List<SubjectPair> subjects) : base(order, subjects) { }
        }

        private static List<SubjectPair> GetSubjectPairs(Order order, List<GenieIssue> issues)
        {
            // The order's own pair is always first; callers rely on this by treating First as
            // order-level issues and Skip(1) as boxes and items.
            var subjectPairs = new List<SubjectPair>
            {
                new SubjectPair(order, issues.Where(issue => SubjectsAreEqual(issue.subject, order)).ToList())
            };

             // An issue whose subject matches neither the order, a box nor an item is placed in no
             // pair and so is not shown.
             subjectPairs.AddRange(order.getBoxesBag().ToNativeList<object>().Select(subject => new SubjectPair(subject, issues.Where(issue => SubjectsAreEqual(issue.subject, subject)).ToList())));
             subjectPairs.AddRange(order.getItemsBag().ToNativeList<object>().Select(subject => new SubjectPair(subject, issues.Where(issue => SubjectsAreEqual(issue.subject, subject)).ToList())));

            return subjectPairs;
        }

        protected static List<SubjectPair> GetCommonSubjectPairs(string title, List<CordageOrderPair> orderPairs)
        {
            // Returns null for zero or one order, so callers must only use the result when there
            // are at least two.
            if (orderPairs.Count <= 1)
                return null;

            var subjectPairs = new List<SubjectPair>();
            // Intersects order-level issues by message: keeps the first order's issues whose
            // message also appears among every other order's order-level issues.
            var commonRoot = orderPairs
                .Skip(1)
                .Aggregate(orderPairs.First().Subjects.First().Issues.AsEnumerable(),
                    (h, e) =>
                        h.Where(p => e.Subjects.First().Issues.Any(t => t.getMessage().Equals(p.getMessage()))))
                .ToList();
            subjectPairs.Add(new SubjectPair(title, commonRoot));

            // Keeps the first order's boxes and items that have a counterpart in every other
            // order, matched by string form or by SubjectsAreEqual.
            foreach (var subject in orderPairs.Skip(1)
                .Aggregate(orderPairs.First().Subjects.Skip(1),
                    (h, e) =>
                        h.Where(p =>
                            e.Subjects.Skip(1).Any(t => p.Subject.toString().Equals(t.Subject.toString()) ||
                                                        SubjectsAreEqual(p.Subject, t.Subject))))
                .Select(p => p.Subject))
            {
                // For a shared subject, gathers the first order's issues on a subject with the
                // same string form whose message appears anywhere in every other order.
                var tree = orderPairs
                    .Skip(1)
                    .Aggregate(orderPairs.First().Subjects
                        .SelectMany(a => a.Issues).AsEnumerable(),
                        (h, e) => h.Where(p => subject.toString().Equals(p.subject.toString())
                            && e.Subjects.SelectMany(a => a.Issues)
                            .Any(t => t.getMessage().Equals(p.getMessage()))))
                    .ToList();
                subjectPairs.Add(new SubjectPair("Common Issues for " + subject, tree));
            }

            return subjectPairs;
        }

        /// <summary>
        /// Return a list of tree roots containing all the issues given.
        /// </summary>
        /// <param name="issues"> IDictionary containing all the issue to be displayed.</param>
        public List<NativeOrderIssue> FillIssuesByOrders(Dictionary<Order, List<GenieIssue>> issues)
        {
            // Each SubjectPair holds a fresh list built by Where and ToList, so the removal below
            // leaves the caller's dictionary lists untouched.
            var issueTree = issues.Select(pair => new CordageOrderPair(pair.Key, GetSubjectPairs(pair.Key, pair.Value))).ToList();

            var issuesByOrder = new List<NativeOrderIssue>();

            if (issueTree.Count > 1)
            {
                var commonSubjects = GetCommonSubjectPairs("Common Issues", issueTree);

                // The common root is created even with no shared order-level issues, while its box
                // and item children appear only when they have issues.
                var root = CreateSubjectTree("Common Issues", null, commonSubjects.First().Issues, true);

                foreach (var child in commonSubjects.Skip(1))
                {
                    CreateSubjectTree(child.Subject, root, child.Issues, false);
                }
                issuesByOrder.Add(root);

                foreach (var issue in issueTree.SelectMany(p => p.Subjects))
                {
                    // Removal is by message against every common group, so an issue is dropped
                    // from a per-order subject if any common group holds the same message.
                    issue.Issues.RemoveAll(p => commonSubjects.Any(t => t.Issues.Any(k => k.getMessage().Equals(p.getMessage()))));
                }
            }

            foreach (var orderTree in issueTree)
            {
                // Every order gets a root even with no order-level issues; its box and item
                // children are added only when they still have issues after the common ones were
                // removed.
                var root = CreateSubjectTree(orderTree.Order, null, orderTree.Subjects.First().Issues, true);
                foreach (var subject in orderTree.Subjects.Skip(1))
                {
                    CreateSubjectTree(subject.Subject, root, subject.Issues, false);
                }
                issuesByOrder.Add(root);
            }

            return issuesByOrder;
        }

        private NativeOrderIssue CreateSubjectTree(object subject, NativeOrderIssue parent, List<GenieIssue> issues, bool createWithNoIssues)
        {
            // Returns null without attaching anything when there are no issues and the node is not
            // forced.
            if (issues.Count == 0 && !createWithNoIssues)
                return null;
            var tree = MakeRootNode(subject, parent);
            // A node is attached to its parent here, before its leaves are added.
            parent?.ChildIssues.Add(tree);

            foreach (var issue in issues)
            {
                var child = MakeChild(issue, tree);
                tree.ChildIssues.Add(child);
            }

            return tree;
        }

        protected virtual List<GenieIssue> RetrieveIssues(Order cordageOrder)
        {
            // Overridable source of issues; a null UI provider yields null, which Build turns into
            // an empty list.
            var UIProvider = Service.CoreOrderService.getShippingModule(cordageOrder).getShippingModuleUIProvider();
            if (UIProvider == null)
                return null;
            return UIProvider.getIssues(cordageOrder).ToNativeList<GenieIssue>();
        }
    }
}
