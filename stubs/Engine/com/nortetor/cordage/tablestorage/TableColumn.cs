// Stand-in for the shipping engine (com.nortetor.*): a named column of a table source (CSV file, ODBC table).
namespace com.nortetor.cordage.tablestorage
{
    public class TableColumn
    {
        public string name;
        public string type;

        public TableColumn(string name, string type)
        {
            this.name = name;
            this.type = type;
        }

        public override string ToString() => name;
    }
}
