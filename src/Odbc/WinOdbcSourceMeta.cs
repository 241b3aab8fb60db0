/*
 * Reads ODBC schema metadata (tables, views, table columns and the result columns of a query) over
 * one connection that is opened lazily from a DSN and optional credentials. The public methods
 * wrap any failure in OdbcSourceException, and the explicit IOdbcSourceMeta members convert their
 * results to Java lists. Reset closes the connection under the lock and clears it, so the next
 * access opens a new one.
 */
using com.nortetor.cordage.odbc;
using com.nortetor.cordage.tablestorage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using java.util;

namespace ReadyShipper.Odbc
{
    public class WinOdbcSourceMeta : IDisposable, IOdbcSourceMeta
    {
        /// <summary>
        /// Guards lazy creation in Connection and teardown in Reset so two threads cannot open
        /// separate connections.
        /// </summary>
        private readonly object _locker = new object();
        private volatile OdbcConnection _connection;
        /// <summary>
        /// The first access builds the connection string, opens it and caches it. If opening
        /// throws, the field stays null and a later access tries again.
        /// </summary>
        public OdbcConnection Connection
        {
            get
            {
                lock (_locker)
                {
                    if (_connection != null) {
                        return _connection;
                    }

                    try
                    {
                        var connection = new OdbcConnection(GetConnectionString());
                        connection.Open();
                        return _connection = connection;
                    } catch (Exception e)
                    {
                        throw new OdbcSourceException("Unable to open ODBC connection", e);
                    }
                }
            }
        }

        private readonly OdbcSourceAuth _auth;

        public WinOdbcSourceMeta(OdbcSourceAuth auth)
        {
            _auth = auth;
        }

        /// <summary>
        /// Any exception, including one raised while opening the connection, is rewrapped in a new
        /// OdbcSourceException.
        /// </summary>
        public List<TableColumn> GetTableColumns(string table)
        {
            try
            {
                return DoGetTableColumns(table);
            }
            catch (Exception e)
            {
                throw new OdbcSourceException(e);
            }
        }

        public List<TableColumn> GetSqlQueryColumns(string sqlQueryContent)
        {
            try
            {
                return DoGetSqlQueryColumns(sqlQueryContent);
            }
            catch (Exception e)
            {
                throw new OdbcSourceException(e);
            }
        }

        private List<TableColumn> DoGetTableColumns(string table)
        {
            var result = new List<TableColumn>();
            // The restriction array is positional: the first two entries are null and the third
            // filters by table name.
            using (var data = Connection.GetSchema(OdbcMetaDataCollectionNames.Columns, new[] { null, null, table }))
            {
                foreach (DataRow row in data.Rows)
                {
                    result.Add(new TableColumn(row["COLUMN_NAME"].ToString(), row["TYPE_NAME"].ToString()));
                }
            }

            return result;
        }

        private List<TableColumn> DoGetSqlQueryColumns(string sqlQueryContent)
        {
            var result = new List<TableColumn>();
            // The query is actually executed to learn its result columns.
            using (var cmd = new OdbcCommand(sqlQueryContent, Connection))
            using (OdbcDataReader dr = cmd.ExecuteReader())
            {
                // The result of Read is ignored; the columns come from the schema table, not from
                // row data.
                dr.Read();
                DataTable data = dr.GetSchemaTable();
                // With no schema table, an empty list is returned instead of failing.
                if (data == null)
                {
                    return result;
                }

                foreach (DataRow row in data.Rows)
                {
                    // DataType holds a .NET Type, so this records names such as System.String,
                    // unlike the driver TYPE_NAME used for table columns.
                    result.Add(new TableColumn(row["ColumnName"].ToString(), row["DataType"].ToString()));
                }
            }

            return result;
        }

        public List<string> GetTables()
        {
            try
            {
                return DoGetTables();
            } catch (Exception e)
            {
                throw new OdbcSourceException(e);
            }
        }

        private List<string> DoGetTables()
        {
            var result = new List<string>();
            // Tables are listed first and views appended to the same list, with duplicates kept.
            using (var data = Connection.GetSchema(OdbcMetaDataCollectionNames.Tables))
            {
                foreach (DataRow row in data.Rows)
                {
                    result.Add(row["TABLE_NAME"].ToString());
                }
            }

            using (var data = Connection.GetSchema(OdbcMetaDataCollectionNames.Views))
            {
                foreach (DataRow row in data.Rows)
                {
                    result.Add(row["TABLE_NAME"].ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Only the DSN is always set; uid and pwd are added only when they are not blank. For
        /// example, a username with an empty password yields a string holding just the DSN and uid.
        /// </summary>
        private string GetConnectionString()
        {
            var result = new OdbcConnectionStringBuilder
            {
                Dsn = _auth.dsn
            };

            if (!string.IsNullOrWhiteSpace(_auth.username)) {
                result.Add("uid", _auth.username);
            }

            if (!string.IsNullOrWhiteSpace(_auth.password))
            {
                result.Add("pwd", _auth.password);
            }

            return result.ConnectionString;
        }

        List IOdbcSourceMeta.getTableHeaders(string table)
        {
            return UtilsHelper.ToJavaList(GetTableColumns(table));
        }

        List IOdbcSourceMeta.getSqlQueryHeaders(string sqlQueryContent)
        {
            return UtilsHelper.ToJavaList(GetSqlQueryColumns(sqlQueryContent));
        }

        List IOdbcSourceMeta.getTables()
        {
            return UtilsHelper.ToJavaList(GetTables());
        }

        string IOdbcSourceMeta.getConnectionString()
        {
            return GetConnectionString();
        }

        /// <summary>
        /// Unlike Reset, this takes no lock and leaves the field set.
        /// </summary>
        public void Dispose()
        {
            _connection?.Close();
            _connection?.Dispose();
        }

        /// <summary>
        /// Clears the cached connection under the lock, so the next Connection access opens a fresh
        /// one.
        /// </summary>
        public void Reset()
        {
            lock (_locker)
            {
                _connection?.Close();
                _connection?.Dispose();
                _connection = null;
            }
        }
    }
}
