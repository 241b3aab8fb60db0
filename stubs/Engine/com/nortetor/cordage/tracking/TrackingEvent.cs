// Stand-in for the shipping engine (com.nortetor.*): one event in a package's tracking history.
namespace com.nortetor.cordage.tracking
{
    public class TrackingEvent
    {
        private string _status;
        private java.util.Date _date;

        public string getStatus() => _status;
        public void setStatus(string status) => _status = status;

        public java.util.Date getDate() => _date;
        public void setDate(java.util.Date date) => _date = date;

        /// <summary>Where the event happened, as the carrier tells it; the stand-in asks no carrier: none.</summary>
        public string getAddress() => null;
    }
}
