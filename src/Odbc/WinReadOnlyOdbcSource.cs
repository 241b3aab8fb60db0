/*
 * Builds a SELECT from the table, or from a subclass's own query, plus the optional where
 * restriction, and runs it on the connection held by WinOdbcSourceMeta. Open keeps the result in a
 * DataTable that GetValue reads; Close drops it and resets the meta. LoadNumberOfRecords counts
 * the same select on the server without loading rows, and Open sets the count from the loaded
 * rows, so whichever ran last decides GetNumberOfRecords. Failures other than OdbcSourceException
 * are wrapped in one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using com.nortetor.cordage.odbc;
using com.nortetor.cordage.tablestorage;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Rows of one table of an ODBC data source; Open reads them (narrowed by the where restriction)
    /// into memory, and cells are then read by row number and column name.
    /// </summary>
    public class WinReadOnlyOdbcSource : IReadOnlyOdbcSource
    {
        private readonly WinOdbcSourceMeta _meta;
        /// <summary>
        /// Null when a subclass builds its rows from a query instead; GetColumns then returns an
        /// empty list unless the subclass overrides it.
        /// </summary>
        protected readonly string _table;
        private DataTable _rows;
        private int _numberOfRecords;
        private string _whereRestriction;

        public WinReadOnlyOdbcSource(OdbcSourceAuth auth, string table)
        {
            _meta = new WinOdbcSourceMeta(auth);
            _table = table;
        }

        public WinOdbcSourceMeta GetMeta()
        {
            return _meta;
        }

        /// <summary>
        /// The source's own spelling of the linked column, matched without regard to case; the
        /// link itself when no column matches.
        /// </summary>
        public string GetSourceColumnNameByLink(string columnLink)
        {
            return GetColumns().FirstOrDefault(c => string.Equals(c.name, columnLink, StringComparison.OrdinalIgnoreCase))?.name ?? columnLink;
        }

        public string GetQuotedIdentifier(string identifier)
        {
            // The connection lets the builder use the connected driver's quote characters, so
            // quoting needs a working connection from the meta.
            return new OdbcCommandBuilder().QuoteIdentifier(identifier, _meta.Connection);
        }

        public virtual IReadOnlyList<TableColumn> GetColumns()
        {
            return string.IsNullOrWhiteSpace(_table) ? new List<TableColumn>() : _meta.GetTableColumns(_table);
        }

        public string GetValue(int row, string columnName)
        {
            // Before Open, or after Close, _rows is null and this gives null; an out-of-range row
            // or unknown column throws from the DataTable.
            var value = _rows?.Rows[row][columnName];
            // DBNull cells become null, and other cells are converted to text with the current
            // culture.
            return value == null || value == DBNull.Value ? null : Convert.ToString(value);
        }

        public int GetNumberOfRecords()
        {
            return _numberOfRecords;
        }

        public void LoadNumberOfRecords()
        {
            try
            {
                using (var command = new OdbcCommand("SELECT COUNT(*) FROM (" + GetSelect() + ") counted", _meta.Connection))
                {
                    _numberOfRecords = Convert.ToInt32(command.ExecuteScalar());
                }
            }
            catch (Exception e) when (!(e is OdbcSourceException))
            {
                throw new OdbcSourceException(e);
            }
        }

        public void Open()
        {
            try
            {
                _rows = new DataTable();
                using (var adapter = new OdbcDataAdapter(GetSelect(), _meta.Connection))
                {
                    adapter.Fill(_rows);
                }
                _numberOfRecords = _rows.Rows.Count;
            }
            catch (Exception e) when (!(e is OdbcSourceException))
            {
                throw new OdbcSourceException(e);
            }
        }

        public void Close()
        {
            _rows = null;
            _meta.Reset();
        }

        public string GetWhereRestriction()
        {
            return _whereRestriction;
        }

        public void SetWhereRestriction(string value)
        {
            _whereRestriction = value;
        }

        /// <summary>The rows this source reads, before the where restriction.</summary>
        protected virtual string GetSourceSelect()
        {
            return "SELECT * FROM " + GetQuotedIdentifier(_table);
        }

        private string GetSelect()
        {
            if (string.IsNullOrWhiteSpace(_whereRestriction))
            {
                return GetSourceSelect();
            }

            // With table Orders and restriction Status = 'open' this gives SELECT * FROM (SELECT *
            // FROM "Orders") restricted WHERE Status = 'open', quoted as the driver quotes; the
            // restriction is inserted as written.
            return "SELECT * FROM (" + GetSourceSelect() + ") restricted WHERE " + _whereRestriction;
        }
    }
}
