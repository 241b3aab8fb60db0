/*
 * Pairs a reflected property with the value it held when the dirty-tracking snapshot was taken.
 */
using System.Reflection;

namespace ReadyShipper.Utils.PropertyNotifiers
{
  public class DirtyPropertyInfo
  {
    public PropertyInfo Info { get; }

    public object InitialValue { get; }

    public DirtyPropertyInfo(PropertyInfo info, object initialValue)
    {
      Info = info;
      InitialValue = initialValue;
    }
  }
}
