// Stand-in for the shipping engine (com.nortetor.*): an issue the order checker finds (severity, subject, field, message).
using System.Linq;

namespace com.nortetor.cordage.plugins.genie
{
    public class GenieIssue
    {
        public readonly Severity severity;

        /// <summary>The order, box or item the issue is about.</summary>
        public readonly object subject;

        public readonly GenieField field;

        private readonly string _message;
        private readonly string _referenceLocation;

        public GenieIssue(Severity severity, object subject, GenieField field, string message, string referenceLocation)
        {
            this.severity = severity;
            this.subject = subject;
            this.field = field;
            _message = message;
            _referenceLocation = referenceLocation;
        }

        public string getMessage() => _message;
        public string getReferenceLocation() => _referenceLocation;

        /// <summary>The severities of the issues as bits: ERROR 8, WARNING 4, INFO 2.</summary>
        public static int getIssueMask(java.util.List issues)
        {
            return issues.toArray().Cast<GenieIssue>().Aggregate(0, (mask, issue) => mask | issue.severity.Bit);
        }

        public sealed class Severity
        {
            public static readonly Severity NONE = new Severity("NONE", 0);
            public static readonly Severity INFO = new Severity("INFO", 1 << 1);
            public static readonly Severity WARNING = new Severity("WARNING", 1 << 2);
            public static readonly Severity ERROR = new Severity("ERROR", 1 << 3);

            private readonly string _name;

            private Severity(string name, int bit)
            {
                _name = name;
                Bit = bit;
            }

            internal int Bit { get; }

            public override string ToString() => _name;
        }
    }
}
