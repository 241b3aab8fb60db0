// Stand-in for the shipping engine (com.nortetor.*): the import map manager OrderMapManager.getInstance() returns.
using System.IO;
using System.Linq;
using com.nortetor.cordage.util;
using Newtonsoft.Json.Linq;

namespace com.nortetor.cordage.plugins.ordermaps
{
    public class GeneralMapManager : OrderMapManager
    {
        public virtual java.util.List getMaps()
        {
            var list = maps();
            lock (list)
            {
                return new java.util.ArrayList(list);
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
            var list = maps();
            lock (list)
            {
                list.remove(map);
            }
            saveMaps(list);
        }

        /// <summary>Writes the map stored under this map file name (its name's letters and digits, then ".rsmap") to a file.</summary>
        public virtual void exportMap(string mapFileName, java.io.File destination)
        {
            OrderMap map;
            var list = maps();
            lock (list)
            {
                map = list.Cast<OrderMap>().FirstOrDefault(m => CoreUtil.alphaNumeritate(m.getName()) + ".rsmap" == mapFileName);
            }
            if (map == null)
            {
                throw new FileNotFoundException("No map is stored as " + mapFileName);
            }
            File.WriteAllText(destination.getPath(), map.toJson().ToString());
        }

        /// <summary>Adds the map a map file holds, whole; false when the file holds no map.</summary>
        public virtual bool installMap(java.io.File file)
        {
            var map = (OrderMap)OrderMap.fromJson(JObject.Parse(File.ReadAllText(file.getPath())));
            if (string.IsNullOrWhiteSpace(map.getName()))
            {
                return false;
            }
            addMap(map);
            return true;
        }
    }
}
