using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace ReadyShipper.Odbc
{
    /// <summary>
    /// Lists the ODBC data source names set up on this machine, user DSNs first, then system DSNs.
    /// </summary>
    public class WinOdbcProvider
    {
        private const string DataSourcesKey = @"Software\ODBC\ODBC.INI\ODBC Data Sources";

        public List<string> GetOdbcSources()
        {
            return GetOdbcSources(Registry.CurrentUser)
                .Concat(GetOdbcSources(Registry.LocalMachine))
                .Distinct()
                .ToList();
        }

        private static IEnumerable<string> GetOdbcSources(RegistryKey root)
        {
            using (var key = root.OpenSubKey(DataSourcesKey))
            {
                return key?.GetValueNames() ?? new string[0];
            }
        }
    }
}
