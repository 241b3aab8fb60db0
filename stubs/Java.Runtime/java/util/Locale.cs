// Stand-in for the Java runtime for .NET (java.util): a language and region (the code only passes one on).
namespace java.util
{
    public sealed class Locale
    {
    }
}
