// Stand-in for the shipping engine (com.nortetor.*): one event in a package's tracking history.
namespace com.nortetor.cordage.tracking
{
    public class TrackingEvent
    {
        private string _status;
        private java.util.Date _date;
        private string _address;

        public string getStatus() => _status;
        public void setStatus(string status) => _status = status;

        public java.util.Date getDate() => _date;
        public void setDate(java.util.Date date) => _date = date;

        public string getAddress() => _address;
    }
}
