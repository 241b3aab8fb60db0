// Stand-in for the Java runtime for .NET (java.sql): a date for SQL, a java.util.Date.
namespace java.sql
{
    public class Date : java.util.Date
    {
        public Date(long millis) : base(millis)
        {
        }
    }
}
