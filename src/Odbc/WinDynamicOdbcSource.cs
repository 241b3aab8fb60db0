using System.Collections.Generic;
using com.nortetor.cordage.odbc;
using com.nortetor.cordage.tablestorage;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Rows of an SQL query the map holds; the query is run as the user wrote it.
    /// </summary>
    public class WinDynamicOdbcSource : WinReadOnlyOdbcSource, IDynamicOdbcSource
    {
        private readonly string _sqlQueryContent;

        public WinDynamicOdbcSource(OdbcSourceAuth auth, string sqlQueryContent) : base(auth, null)
        {
            _sqlQueryContent = sqlQueryContent;
        }

        public string GetSqlQueryContent()
        {
            return _sqlQueryContent;
        }

        public override IReadOnlyList<TableColumn> GetColumns()
        {
            return GetMeta().GetSqlQueryColumns(_sqlQueryContent);
        }

        protected override string GetSourceSelect()
        {
            return _sqlQueryContent;
        }
    }
}
