// Stand-in for the shipping engine (com.nortetor.*): keeps the import maps in memory (singleton).
using System.Collections.Generic;
using System.Linq;

namespace com.nortetor.cordage.plugins.ordermaps
{
    public class OrderMapManager
    {
        private static readonly OrderMapManager Instance = new GeneralMapManager();

        protected readonly List<OrderMap> Maps = new List<OrderMap>();

        public static OrderMapManager getInstance() => Instance;

        /// <summary>Adds the map, replacing a map of the same name.</summary>
        public virtual void addMap(OrderMap map)
        {
            lock (Maps)
            {
                Maps.RemoveAll(existing => existing.getName() == map.getName());
                Maps.Add(map);
            }
        }

        public virtual OrderMap mapForName(string name)
        {
            lock (Maps)
            {
                return Maps.FirstOrDefault(map => map.getName() == name);
            }
        }
    }
}
