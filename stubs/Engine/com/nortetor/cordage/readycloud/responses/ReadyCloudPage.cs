// Stand-in for the shipping engine (com.nortetor.*): one page of record ids (java.lang.Long elements), with the records when asked for from the cloud order service.
namespace com.nortetor.cordage.readycloud.responses
{
    public class ReadyCloudPage
    {
        private readonly java.util.List _ids;
        private readonly long _fullCount;
        private readonly java.util.List _results;

        public ReadyCloudPage(java.util.List ids, long fullCount, java.util.List results)
        {
            _ids = ids;
            _fullCount = fullCount;
            _results = results;
        }

        public java.util.List getIds() => _ids;

        /// <summary>The records themselves, when the page was asked for with its content.</summary>
        public java.util.List getResults() => _results;

        /// <summary>The number of records on all pages.</summary>
        public long getFullCount() => _fullCount;
    }
}
