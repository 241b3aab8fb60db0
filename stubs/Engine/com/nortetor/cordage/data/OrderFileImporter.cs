// Stand-in for the shipping engine (com.nortetor.*): base of the order importers (CSV, ODBC, XML); reads orders one by one.
using System.Collections.Generic;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.data
{
    public class OrderFileImporter
    {
        protected string filename;
        protected object criteria;

        /// <summary>The orders startImport read, handed out by nextOrder.</summary>
        protected List<Order> orders = new List<Order>();
        private int _next;

        public virtual void setFilename(string filename) => this.filename = filename;
        public virtual void setCriteria(object criteria) => this.criteria = criteria;

        // The stand-in has no reader for the engine's XML order formats: those importers read no orders.
        public virtual void startImport(bool resetState)
        {
            _next = 0;
        }

        /// <summary>Null after the last order.</summary>
        public virtual Order nextOrder() => _next < orders.Count ? orders[_next++] : null;

        /// <summary>Number of orders to read; -1 while unknown.</summary>
        public virtual int getTotalWork() => orders.Count;
    }
}
