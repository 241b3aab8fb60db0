// Stand-in for the shipping engine (com.nortetor.*): a saved order view of the cloud order service (name and address).
namespace com.nortetor.cordage.readycloud
{
    public class OrderView
    {
        private readonly string _name;
        private readonly string _url;

        public OrderView(string name, string url)
        {
            _name = name;
            _url = url;
        }

        public string getName() => _name;
        public string getUrl() => _url;
    }
}
