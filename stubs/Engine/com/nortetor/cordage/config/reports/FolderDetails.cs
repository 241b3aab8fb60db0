// Stand-in for the shipping engine (com.nortetor.*): where the last packing slip report of a folder ended (ordered-at text and order id).
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.config.reports
{
    public sealed class FolderDetails
    {
        private readonly string lastOrderedAtString;
        private readonly java.lang.Long lastId;

        public FolderDetails(string lastOrderedAtString, java.lang.Long lastId)
        {
            this.lastOrderedAtString = lastOrderedAtString;
            this.lastId = lastId;
        }

        public string getLastOrderedAtString() => lastOrderedAtString;

        public java.lang.Long getLastId() => lastId;

        internal JToken toJson() => new JObject { ["lastOrderedAtString"] = lastOrderedAtString, ["lastId"] = lastId?.longValue() };

        internal static object fromJson(JToken token)
        {
            var lastId = (long?)token["lastId"];
            return new FolderDetails((string)token["lastOrderedAtString"], lastId.HasValue ? new java.lang.Long(lastId.Value) : null);
        }
    }
}
