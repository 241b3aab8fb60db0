// Stand-in for the shipping engine (com.nortetor.*): small text helpers.
using System.Linq;

namespace com.nortetor.cordage.util
{
    public static class CoreUtil
    {
        /// <summary>The text of each element (null stays null); null gives an empty array.</summary>
        public static string[] toString(object[] values) => values == null ? new string[0] : values.Select(value => value?.ToString()).ToArray();

        /// <summary>Only the letters and digits of the text ("My map #2" gives "Mymap2"); null gives an empty text.</summary>
        public static string alphaNumeritate(string text) => new string((text ?? "").Where(char.IsLetterOrDigit).ToArray());
    }
}
