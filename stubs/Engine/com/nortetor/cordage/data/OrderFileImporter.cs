// Stand-in for the shipping engine (com.nortetor.*): base of the order importers (CSV, ODBC, XML); reads orders one by one.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.data
{
    public class OrderFileImporter
    {
        private string _filename;
        private object _criteria;

        public virtual void setFilename(string filename) => _filename = filename;
        public virtual void setCriteria(object criteria) => _criteria = criteria;

        public virtual void startImport(bool resetState)
        {
        }

        // The stand-in has no parser for the engine's map formats: it reads no orders.
        public virtual Order nextOrder() => null;

        /// <summary>Number of orders to read; -1 while unknown.</summary>
        public virtual int getTotalWork() => 0;
    }
}
