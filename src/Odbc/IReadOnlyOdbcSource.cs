using com.nortetor.cordage.tablestorage;
using System.Collections.Generic;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Readonly source for rows
    /// </summary>
    public interface IReadOnlyOdbcSource
    {
        /// <summary>
        /// Cells are read by row number and column name, and a map link resolves to a column name
        /// through GetSourceColumnNameByLink. GetNumberOfRecords only returns the count, while
        /// LoadNumberOfRecords updates it. The where clause can be read back and replaced, and Open
        /// and Close act on the internal cordage source.
        /// </summary>
        WinOdbcSourceMeta GetMeta();
        /// <summary>
        /// Returns a column name in the source by its link from the map
        /// </summary>
        /// <param name="columnLink"></param>
        /// <returns></returns>
        string GetSourceColumnNameByLink(string columnLink);
        /// <summary>
        /// Returns an identifier enclosed in quotes
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns>Identifier enclosed in quotes</returns>
        string GetQuotedIdentifier(string identifier);
        /// <summary>
        /// Returns default table columns from internal cordage source
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<TableColumn> GetColumns();
        /// <summary>
        /// Returns value of cell by the row number and the column name
        /// </summary>
        /// <param name="row">Row number</param>
        /// <param name="columnName">Column name</param>
        /// <returns></returns>
        string GetValue(int row, string columnName);
        /// <summary>
        /// Returns number of records in the source
        /// </summary>
        /// <returns></returns>
        int GetNumberOfRecords();
        /// <summary>
        /// Updates number of records in the source
        /// </summary>
        void LoadNumberOfRecords();
        /// <summary>
        /// Opens internal cordage source
        /// </summary>
        void Open();
        /// <summary>
        /// Closes internal cordage source
        /// </summary>
        void Close();
        /// <summary>
        /// Returns where clause from current internal cordage source
        /// </summary>
        /// <returns></returns>
        string GetWhereRestriction();
        /// <summary>
        /// Sets where clause to the internal cordage source
        /// </summary>
        /// <param name="value">Where clause</param>
        void SetWhereRestriction(string value);
    }
}
