// Stand-in for the shipping engine (com.nortetor.*): rule filter that passes when any of its filters passes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.logical
{
    public class AnyOfThemFilter : Filter
    {
        private readonly List<Filter> _filters;

        public AnyOfThemFilter(IEnumerable filters)
        {
            _filters = filters.Cast<Filter>().ToList();
        }
    }
}
