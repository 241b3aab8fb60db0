// Stand-in for the shipping engine (com.nortetor.*): the import map manager OrderMapManager.getInstance() returns.
namespace com.nortetor.cordage.plugins.ordermaps
{
    public class GeneralMapManager : OrderMapManager
    {
        public virtual java.util.List getMaps()
        {
            var list = new java.util.ArrayList();
            lock (Maps)
            {
                Maps.ForEach(map => list.add(map));
            }
            return list;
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
    }
}
