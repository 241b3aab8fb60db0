// Stand-in for the shipping engine (com.nortetor.*): keeps the export maps in memory (singleton).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.util;

namespace com.nortetor.cordage.tablestorage
{
    public class ExportOrderMapManager
    {
        private static readonly ExportOrderMapManager Instance = new ExportOrderMapManager();

        private readonly List<ExportOrderMap> _maps = new List<ExportOrderMap>();

        public static ExportOrderMapManager getInstance() => Instance;

        public java.util.List getMaps()
        {
            lock (_maps)
            {
                return new java.util.ArrayList(_maps);
            }
        }

        /// <summary>Adds the map, replacing a map of the same name.</summary>
        public void addMap(ExportOrderMap map)
        {
            lock (_maps)
            {
                _maps.RemoveAll(existing => existing.getName() == map.getName());
                _maps.Add(map);
            }
        }

        public void removeMap(ExportOrderMap map)
        {
            lock (_maps)
            {
                _maps.Remove(map);
            }
        }

        public ExportOrderMap mapForName(string name)
        {
            lock (_maps)
            {
                return _maps.FirstOrDefault(map => map.getName() == name);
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
            lock (_maps)
            {
                map = _maps.FirstOrDefault(m => CoreUtil.alphaNumeritate(m.getName()) + ".rsmap" == mapFileName);
            }
            if (map == null)
            {
                throw new FileNotFoundException("No map is stored as " + mapFileName);
            }
            File.WriteAllText(destination.getPath(), map.getSerialized());
        }

        /// <summary>Adds the map a map file holds; false when the file holds no map. The stand-in keeps only its name and destination type.</summary>
        public bool installMap(java.io.File file)
        {
            var values = File.ReadAllLines(file.getPath())
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
            if (!values.TryGetValue("name", out var name) || string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            var map = new ExportOrderMap();
            map.setName(name);
            values.TryGetValue("type", out var type);
            map.setDestinationType(new[] { RSMap.MapType.CSV, RSMap.MapType.XML, RSMap.MapType.ODBC, RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS }
                .FirstOrDefault(t => t.ToString() == type) ?? RSMap.MapType.CSV);
            addMap(map);
            return true;
        }
    }
}
