using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    /// <summary>
    /// Source step for an ODBC map; besides a table, the map may read the rows of its own SQL query.
    /// </summary>
    public class ImportPickOdbcSourceViewModel : MapOdbcSourceViewModel
    {
        /// <summary>
        /// Null when the map is not an import map.
        /// </summary>
        public IOdbcImportMap OdbcImportMap => Map as IOdbcImportMap;

        public override bool IsTableSelected => OdbcImportMap?.IsSqlQuerySourceType == true
            ? !string.IsNullOrWhiteSpace(OdbcImportMap.SqlQueryContent)
            : base.IsTableSelected;

        protected override void SourceSelected()
        {
            if (OdbcImportMap?.IsSqlQuerySourceType != true)
            {
                base.SourceSelected();
                return;
            }
            // Without a connection or a query the headers are left unchanged.
            if (OdbcSource == null || string.IsNullOrWhiteSpace(OdbcImportMap.SqlQueryContent))
                return;
            SourceSelected(OdbcSource.getMeta().getSqlQueryHeaders(OdbcImportMap.SqlQueryContent));
        }
    }
}
