/*
 * Adapts an IReadOnlyOdbcSource to the cordage ReadOnlyOdbcSource contract by forwarding every
 * override to the wrapped source. It mirrors the full adapter but has no table name or order
 * writing. Column lists are converted to java.util.List, and the database row count is loaded
 * before it is read.
 */
using java.util;

namespace ReadyShipper.Odbc.Adapters
{
    public class CordageReadOnlyOdbcSourceAdapter : com.nortetor.cordage.odbc.ReadOnlyOdbcSource
    {
        /// <summary>
        /// The only state; each call delegates here.
        /// </summary>
        private readonly IReadOnlyOdbcSource _odbcSource;

        public CordageReadOnlyOdbcSourceAdapter(IReadOnlyOdbcSource odbcSource)
        {
            _odbcSource = odbcSource;
        }

        public override com.nortetor.cordage.odbc.IOdbcSourceMeta getMeta()
        {
            return _odbcSource.GetMeta();
        }
        public override string getSourceColumnNameByLink(string columnLink)
        {
            return _odbcSource.GetSourceColumnNameByLink(columnLink);
        }
        public override string getQuotedIdentifier(string identifier)
        {
            return _odbcSource.GetQuotedIdentifier(identifier);
        }

        public override List getColumns()
        {
            // Each call builds a new Java list from the wrapped source's columns.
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

        /// <summary>
        /// Calls LoadNumberOfRecords first so the count comes from the database, unlike
        /// getNumberOfRows, which skips the load.
        /// </summary>
        public override int getNumberOfRowsFromDatabase()
        {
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
