// Stand-in for Unirest (com.mashape.unirest.http.exceptions): the exception of a failed Unirest request.
namespace com.mashape.unirest.http.exceptions
{
    public class UnirestException : java.lang.Exception
    {
        public UnirestException(string message) : base(message)
        {
        }
    }
}
