// Stand-in for the shipping engine (com.nortetor.*): rule filter that passes when any of its filters passes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.logical
{
    public class AnyOfThemFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("any_of_them", "Any of them (OR)", logical: true);

        private readonly List<Filter> _filters;

        public AnyOfThemFilter(IEnumerable filters)
        {
            _filters = filters.Cast<Filter>().ToList();
        }

        public override FilterMeta getMeta() => META;

        /// <summary>The joined filters (Filter elements).</summary>
        public java.util.List getFilters() => new java.util.ArrayList(_filters);
    }
}
