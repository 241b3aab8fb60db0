// Stand-in for the shipping engine (com.nortetor.*): rule filter that keeps the orders of some cloud order views.
using System;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.order
{
    public class ViewRelationOrderFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("view_relation", "Order views");

        private readonly string[] _viewUrls;

        /// <summary>The view urls come as one comma-separated text.</summary>
        public ViewRelationOrderFilter(string viewUrls)
        {
            _viewUrls = (viewUrls ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(url => url.Trim()).ToArray();
        }

        public override FilterMeta getMeta() => META;
        public override string getValue() => string.Join(",", _viewUrls);

        public java.util.List getViewUrls() => new java.util.ArrayList(_viewUrls);
    }
}
