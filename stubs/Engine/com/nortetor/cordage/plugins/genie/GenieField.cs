// Stand-in for the shipping engine (com.nortetor.*): the field a GenieIssue is about (type of GenieIssue.field).
namespace com.nortetor.cordage.plugins.genie
{
    public class GenieField
    {
        private readonly string _propertyName;
        private readonly string _customFieldKey;
        private readonly string _displayName;

        public GenieField(string propertyName, string customFieldKey, string displayName)
        {
            _propertyName = propertyName;
            _customFieldKey = customFieldKey;
            _displayName = displayName;
        }

        public string getPropertyName() => _propertyName;
        public string getCustomFieldKey() => _customFieldKey;
        public string getDisplayName() => _displayName;
    }
}
