// Stand-in for the shipping engine (com.nortetor.*): a source of rows with named columns (CSV file, ODBC table).
namespace com.nortetor.cordage.tablestorage
{
    public abstract class TableSource
    {
        public abstract void open();

        public abstract void close();

        /// <summary>The TableColumns.</summary>
        public abstract java.util.List getColumns();

        public abstract int getNumberOfRows();

        /// <summary>The value in a row (from 0) under a column name.</summary>
        public abstract string getValue(int row, string columnName);
    }
}
