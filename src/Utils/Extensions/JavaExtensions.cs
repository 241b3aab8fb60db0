/*
 * Matches a Java class to a .NET type by comparing their simple names only, so namespaces and
 * packages are ignored and a null class gives false.
 */
using java.lang;

namespace ReadyShipper.Utils.Extensions
{
	public static class JavaExtensions
	{
		public static bool CheckIfImplements<T>(this Class filterClazz)
		{
			return typeof(T).Name.Equals(filterClazz?.getSimpleName());
		}
	}
}
