// Stand-in for Unirest (com.mashape.unirest.http.options): the names of Unirest's global options.
namespace com.mashape.unirest.http.options
{
    public sealed class Option
    {
        public static readonly Option HTTPCLIENT = new Option("HTTPCLIENT");

        private readonly string _name;

        private Option(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
