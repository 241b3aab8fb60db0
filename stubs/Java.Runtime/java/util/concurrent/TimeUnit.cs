// Stand-in for the Java runtime for .NET (java.util.concurrent): a unit of time (the code only passes one on).
namespace java.util.concurrent
{
    public sealed class TimeUnit
    {
        private TimeUnit()
        {
        }
    }
}
