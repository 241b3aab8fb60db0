/*
 * Adapts an IOdbcSource to the cordage BaseOdbcSource contract by forwarding each Java-style
 * override to the matching member of the wrapped source. Column lists cross into java.util.List
 * through UtilsHelper, and order writing passes the loader, map and tags straight through. Row
 * counting has two paths: a plain read of the count, or a load from the database followed by that
 * same read.
 */
using com.nortetor.cordage.tablestorage;

using java.util;

using System.Collections.Generic;

namespace ReadyShipper.Odbc.Adapters
{
    public class CordageOdbcSourceAdapter : com.nortetor.cordage.odbc.BaseOdbcSource
    {
        /// <summary>
        /// All behaviour comes from this wrapped source; the adapter keeps no state of its own.
        /// </summary>
        private readonly IOdbcSource _odbcSource;

        public CordageOdbcSourceAdapter(IOdbcSource odbcSource)
        {
            _odbcSource = odbcSource;
        }

        public override string getTableName()
        {
            return _odbcSource.GetTableName();
        }
        public override string getSourceColumnNameByLink(string columnLink)
        {
            return _odbcSource.GetSourceColumnNameByLink(columnLink);
        }

        public override string getQuotedIdentifier(string identifier)
        {
            return _odbcSource.GetQuotedIdentifier(identifier);
        }

        /// <summary>
        /// The return value is whatever WriteOrders on the wrapped source reports for the given
        /// count.
        /// </summary>
        public override int writerOrders(int count, com.nortetor.cordage.orders.LoadOrderIdFunction loader, ExportOrderMap map, List tags)
        {
            return _odbcSource.WriteOrders(count, loader, map, tags);
        }

        public override com.nortetor.cordage.odbc.IOdbcSourceMeta getMeta()
        {
            return _odbcSource.GetMeta();
        }

        public override List getColumns()
        {
            // Converted on every call, so each call produces a new Java list.
            return UtilsHelper.ToJavaList(_odbcSource.GetColumns());
        }
        public override string getValue(int row, string columnName)
        {
            return _odbcSource.GetValue(row, columnName);
        }
        public override int getNumberOfRows()
        {
            return _odbcSource.GetNumberOfRecords();
        }
        public override int getNumberOfRowsFromDatabase()
        {
            // LoadNumberOfRecords must run before the read, so this returns a freshly loaded
            // count, whereas getNumberOfRows only reads without loading.
            _odbcSource.LoadNumberOfRecords();
            return _odbcSource.GetNumberOfRecords();
        }
        public override void open()
        {
            _odbcSource.Open();
        }

        public override void close()
        {
            _odbcSource.Close();
        }

        public override string getWhereRestriction()
        {
            return _odbcSource.GetWhereRestriction();
        }
        public override void setWhereRestriction(string value)
        {
            _odbcSource.SetWhereRestriction(value);
        }
    }
}
