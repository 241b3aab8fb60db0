// Stand-in for the shipping engine (com.nortetor.*): rule filter that passes when all its filters pass.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.logical
{
    public class AllOfThemFilter : Filter
    {
        public static readonly FilterMeta META = new FilterMeta("all_of_them", "All of them (AND)", logical: true);

        private readonly List<Filter> _filters;

        public AllOfThemFilter(IEnumerable filters)
        {
            _filters = filters.Cast<Filter>().ToList();
        }

        public override FilterMeta getMeta() => META;

        /// <summary>The joined filters (Filter elements).</summary>
        public java.util.List getFilters() => new java.util.ArrayList(_filters);
    }
}
