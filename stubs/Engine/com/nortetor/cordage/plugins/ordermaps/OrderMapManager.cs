// Stand-in for the shipping engine (com.nortetor.*): keeps the import maps (singleton).
using System.Linq;
using com.nortetor.cordage.config;

namespace com.nortetor.cordage.plugins.ordermaps
{
    public class OrderMapManager
    {
        private static readonly OrderMapManager Instance = new GeneralMapManager();

        private readonly java.util.ArrayList _memoryMaps = new java.util.ArrayList();

        public static OrderMapManager getInstance() => Instance;

        // The maps are kept whole in the program's Preferences, so they are saved and read back with
        // the settings file; in memory only while no Preferences are set.
        protected java.util.List maps()
        {
            var preferences = PreferencesProvider.getPreferences();
            return preferences == null ? _memoryMaps : preferences.getOrderMaps();
        }

        // Setting the changed list again writes it to the settings file.
        protected void saveMaps(java.util.List maps)
        {
            PreferencesProvider.getPreferences()?.setOrderMaps(maps);
        }

        /// <summary>Adds the map, replacing a map of the same name.</summary>
        public virtual void addMap(OrderMap map)
        {
            var list = maps();
            lock (list)
            {
                foreach (var existing in list.Cast<OrderMap>().Where(stored => stored.getName() == map.getName()).ToList())
                {
                    list.remove(existing);
                }
                list.add(map);
            }
            saveMaps(list);
        }

        public virtual OrderMap mapForName(string name)
        {
            var list = maps();
            lock (list)
            {
                return list.Cast<OrderMap>().FirstOrDefault(map => map.getName() == name);
            }
        }
    }
}
