// Stand-in for the shipping engine (com.nortetor.*): the import map manager OrderMapManager.getInstance() returns.
using System.IO;
using System.Linq;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.util;

namespace com.nortetor.cordage.plugins.ordermaps
{
    public class GeneralMapManager : OrderMapManager
    {
        public virtual java.util.List getMaps()
        {
            lock (Maps)
            {
                return new java.util.ArrayList(Maps);
            }
        }

        /// <summary>A free name for a copy of a map: "name copy", then "name copy 2", ...</summary>
        public virtual string pickupNameForBuiltinMapCopy(OrderMap map)
        {
            var name = map.getName() + " copy";
            for (var i = 2; mapForName(name) != null; i++)
            {
                name = map.getName() + " copy " + i;
            }
            return name;
        }

        public virtual void removeMap(OrderMap map)
        {
            lock (Maps)
            {
                Maps.Remove(map);
            }
        }

        /// <summary>Writes the map stored under this map file name (its name's letters and digits, then ".rsmap") to a file.</summary>
        public virtual void exportMap(string mapFileName, java.io.File destination)
        {
            OrderMap map;
            lock (Maps)
            {
                map = Maps.FirstOrDefault(m => CoreUtil.alphaNumeritate(m.getName()) + ".rsmap" == mapFileName);
            }
            if (map == null)
            {
                throw new FileNotFoundException("No map is stored as " + mapFileName);
            }
            File.WriteAllText(destination.getPath(), "name=" + map.getName() + "\ntype=" + map.getSourceType() + "\n");
        }

        /// <summary>Adds the map a map file holds; false when the file holds no map. The stand-in keeps only its name and source type.</summary>
        public virtual bool installMap(java.io.File file)
        {
            var values = File.ReadAllLines(file.getPath())
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);
            if (!values.TryGetValue("name", out var name) || string.IsNullOrWhiteSpace(name))
            {
                return false;
            }
            var map = new OrderMap(name);
            map.setCSV(!values.TryGetValue("type", out var type) || type != RSMap.MapType.ODBC.ToString());
            addMap(map);
            return true;
        }
    }
}
