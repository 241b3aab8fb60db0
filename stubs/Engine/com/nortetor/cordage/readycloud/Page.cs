// Stand-in for the shipping engine (com.nortetor.*): one page of results from the cloud order service.
namespace com.nortetor.cordage.readycloud
{
    public class Page
    {
        private readonly java.util.List _results;
        private readonly string _next;
        private readonly int _count;

        public Page(java.util.List results, string next, int count)
        {
            _results = results;
            _next = next;
            _count = count;
        }

        public java.util.List getResults() => _results;

        /// <summary>The address of the next page; null on the last page.</summary>
        public string getNext() => _next;

        /// <summary>The number of results on all pages.</summary>
        public int getCount() => _count;
    }
}
