// Stand-in for the shipping engine (com.nortetor.*): a named set of label settings that orders can be assigned to.
using com.nortetor.cordage.util.dbtypes;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.config
{
    public class ShippingProfile
    {
        private string id;
        private DBString name = DBString.UNSET;
        private DBString formStyle = DBString.UNSET;
        private DBString terms = DBString.UNSET;

        public string getId() => id;
        public void setId(string value) => id = value;
        public DBString getName() => name;
        public void setName(DBString value) => name = value ?? DBString.UNSET;
        /// <summary>The path of the label form this profile prints with; unset for the form chosen in the print dialog.</summary>
        public DBString getFormStyle() => formStyle;
        public void setFormStyle(DBString value) => formStyle = value ?? DBString.UNSET;
        public DBString getTerms() => terms;
        public void setTerms(DBString value) => terms = value ?? DBString.UNSET;

        internal JToken toJson() => new JObject
        {
            ["id"] = id,
            ["name"] = name.isSet() ? name.toString() : null,
            ["formStyle"] = formStyle.isSet() ? formStyle.toString() : null,
            ["terms"] = terms.isSet() ? terms.toString() : null,
        };

        internal static object fromJson(JToken token) => new ShippingProfile
        {
            id = (string)token["id"],
            name = DBString.of((string)token["name"]),
            formStyle = DBString.of((string)token["formStyle"]),
            terms = DBString.of((string)token["terms"]),
        };
    }
}
