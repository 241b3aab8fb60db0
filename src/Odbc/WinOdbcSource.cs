using System;
using System.Linq;
using System.Data.Odbc;
using com.nortetor.cordage.odbc;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.tablestorage;
using java.util;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// A table of an ODBC data source that exported orders are written into, one row per order.
    /// </summary>
    public class WinOdbcSource : WinReadOnlyOdbcSource, IOdbcSource
    {
        public WinOdbcSource(OdbcSourceAuth auth, string table) : base(auth, table)
        {
        }

        public string GetTableName()
        {
            return _table;
        }

        /// <summary>
        /// Inserts one row per loaded order into the tagged columns; the values go in as
        /// parameters. Orders the loader cannot find are skipped and not counted.
        /// </summary>
        public int WriteOrders(int count, LoadOrderIdFunction loader, ExportOrderMap map, List tags)
        {
            var columns = tags.ToNativeList<string>();
            if (columns.Count == 0)
            {
                return 0;
            }

            var sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})",
                GetQuotedIdentifier(_table),
                string.Join(", ", columns.Select(GetQuotedIdentifier)),
                string.Join(", ", columns.Select(c => "?")));
            var written = 0;
            try
            {
                for (var i = 0; i < count; i++)
                {
                    var order = loader.apply(i);
                    if (order == null)
                    {
                        continue;
                    }

                    using (var command = new OdbcCommand(sql, GetMeta().Connection))
                    {
                        foreach (var column in columns)
                        {
                            command.Parameters.AddWithValue(column, (object)map.getValue(order, column) ?? DBNull.Value);
                        }
                        command.ExecuteNonQuery();
                    }
                    written++;
                }
            }
            catch (Exception e) when (!(e is OdbcSourceException))
            {
                throw new OdbcSourceException(e);
            }

            return written;
        }
    }
}
