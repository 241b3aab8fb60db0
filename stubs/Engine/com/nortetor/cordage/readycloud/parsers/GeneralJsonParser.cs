// Stand-in for the shipping engine (com.nortetor.*): reads values written in the cloud order service's JSON (ISO-8601 date-times).
using System;
using System.Globalization;

namespace com.nortetor.cordage.readycloud.parsers
{
    public class GeneralJsonParser
    {
        /// <summary>An ISO-8601 date-time ("2024-05-01T10:30:00Z"); null for text that is not one.</summary>
        public static org.joda.time.DateTime parseDateTime(string text)
        {
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var value)
                ? new org.joda.time.DateTime(value.ToUnixTimeMilliseconds())
                : null;
        }
    }
}
