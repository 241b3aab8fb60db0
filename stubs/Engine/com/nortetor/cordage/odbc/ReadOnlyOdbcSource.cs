// Stand-in for the shipping engine (com.nortetor.*): an ODBC table or query the engine reads orders from.
using com.nortetor.cordage.tablestorage;

namespace com.nortetor.cordage.odbc
{
    public abstract class ReadOnlyOdbcSource : TableSource
    {
        public abstract IOdbcSourceMeta getMeta();

        /// <summary>The source column a map link names.</summary>
        public abstract string getSourceColumnNameByLink(string columnLink);

        public abstract string getQuotedIdentifier(string identifier);

        /// <summary>The row count read again from the database.</summary>
        public abstract int getNumberOfRowsFromDatabase();

        public abstract string getWhereRestriction();

        public abstract void setWhereRestriction(string value);
    }
}
