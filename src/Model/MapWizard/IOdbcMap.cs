namespace ReadyShipper.Model.MapWizard
{
    /// <summary>
    /// ODBC connection details for a map: DSN, login, password and table.
    /// </summary>
    public interface IOdbcMap
    {
        string OdbcDsn { get; set; }
        string OdbcLogin { get; set; }
        string OdbcPassword { get; set; }
        string OdbcTable { get; set; }
    }
}
