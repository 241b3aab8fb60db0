// Stand-in for the shipping engine (com.nortetor.*): rule filter that passes when all its filters pass.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.automation.wizard.filter.logical
{
    public class AllOfThemFilter : Filter
    {
        private readonly List<Filter> _filters;

        public AllOfThemFilter(IEnumerable filters)
        {
            _filters = filters.Cast<Filter>().ToList();
        }
    }
}
