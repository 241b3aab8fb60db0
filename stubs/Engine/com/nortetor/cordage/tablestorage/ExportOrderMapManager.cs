// Stand-in for the shipping engine (com.nortetor.*): keeps the export maps (singleton).
using System.IO;
using System.Linq;
using com.nortetor.cordage.config;
using com.nortetor.cordage.util;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.tablestorage
{
    public class ExportOrderMapManager
    {
        private static readonly ExportOrderMapManager Instance = new ExportOrderMapManager();

        private readonly java.util.ArrayList _memoryMaps = new java.util.ArrayList();

        public static ExportOrderMapManager getInstance() => Instance;

        // The maps are kept whole in the program's Preferences, so they are saved and read back with
        // the settings file; in memory only while no Preferences are set.
        private java.util.List maps()
        {
            var preferences = PreferencesProvider.getPreferences();
            return preferences == null ? _memoryMaps : preferences.getExportMaps();
        }

        // Setting the changed list again writes it to the settings file.
        private void saveMaps(java.util.List maps)
        {
            PreferencesProvider.getPreferences()?.setExportMaps(maps);
        }

        public java.util.List getMaps()
        {
            var list = maps();
            lock (list)
            {
                return new java.util.ArrayList(list);
            }
        }

        /// <summary>Adds the map, replacing a map of the same name.</summary>
        public void addMap(ExportOrderMap map)
        {
            var list = maps();
            lock (list)
            {
                foreach (var existing in list.Cast<ExportOrderMap>().Where(stored => stored.getName() == map.getName()).ToList())
                {
                    list.remove(existing);
                }
                list.add(map);
            }
            saveMaps(list);
        }

        public void removeMap(ExportOrderMap map)
        {
            var list = maps();
            lock (list)
            {
                list.remove(map);
            }
            saveMaps(list);
        }

        public ExportOrderMap mapForName(string name)
        {
            var list = maps();
            lock (list)
            {
                return list.Cast<ExportOrderMap>().FirstOrDefault(map => map.getName() == name);
            }
        }

        /// <summary>A free name for a copy of a map: "name copy", then "name copy 2", ...</summary>
        public string pickupNameForBuiltinMapCopy(ExportOrderMap map)
        {
            var name = map.getName() + " copy";
            for (var i = 2; mapForName(name) != null; i++)
            {
                name = map.getName() + " copy " + i;
            }
            return name;
        }

        /// <summary>Writes the map stored under this map file name (its name's letters and digits, then ".rsmap") to a file.</summary>
        public void exportMap(string mapFileName, java.io.File destination)
        {
            ExportOrderMap map;
            var list = maps();
            lock (list)
            {
                map = list.Cast<ExportOrderMap>().FirstOrDefault(m => CoreUtil.alphaNumeritate(m.getName()) + ".rsmap" == mapFileName);
            }
            if (map == null)
            {
                throw new FileNotFoundException("No map is stored as " + mapFileName);
            }
            File.WriteAllText(destination.getPath(), map.getSerialized());
        }

        /// <summary>Adds the map a map file holds, whole; false when the file holds no map.</summary>
        public bool installMap(java.io.File file)
        {
            var map = (ExportOrderMap)ExportOrderMap.fromJson(JObject.Parse(File.ReadAllText(file.getPath())));
            if (string.IsNullOrWhiteSpace(map.getName()))
            {
                return false;
            }
            addMap(map);
            return true;
        }
    }
}
