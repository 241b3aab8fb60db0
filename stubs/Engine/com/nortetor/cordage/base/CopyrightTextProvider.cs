// Stand-in for the shipping engine (com.nortetor.*): holds the copyright line printed on forms.
namespace com.nortetor.cordage.@base
{
    public static class CopyrightTextProvider
    {
        private static string copyrightText;

        public static string getCopyrightText() => copyrightText;

        public static void setCopyrightText(string value) => copyrightText = value;
    }
}
