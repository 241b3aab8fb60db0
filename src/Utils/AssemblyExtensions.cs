using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq.Expressions;

using ExInfo = System.Runtime.ExceptionServices.ExceptionDispatchInfo;
using System.Reflection.Emit;


namespace ReadyShipper.Utils
{
    /// <summary>
    /// Class for general purpose reflection.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// Gets the embedded resource stream.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="clazz">To get a name space.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">The specified embedded resource " + resourceName + " is not found.</exception>
        public static Stream GetEmbeddedResourceStream(this Assembly assembly, Type clazz, string resourceName)
        {
            if (String.IsNullOrEmpty(resourceName))
            {
                throw new ArgumentException("resourceName");
            }
            // Strips a trailing ".exe" or ".dll" in any case, so "ReadyShipper.exe" becomes
            // "ReadyShipper" and can be found inside the type's namespace.
            string safeAssemblyName = Regex.Replace(
                assembly.ManifestModule.Name, // "ReadyShipper.exe"
                @"\.(exe|dll)$",              // Match an extension at end
                string.Empty,
                RegexOptions.IgnoreCase);

            // Example: type "ReadyShipper.Foo.Bar" with resource "a.txt" maps to
            // "ReadyShipper.Resources.Foo.a.txt". String.Replace changes every occurrence, not
            // only the first. A null FullName gives an empty name.
            string resource = clazz.FullName?
                .Replace(safeAssemblyName, string.Format("{0}.{1}", safeAssemblyName, "Resources"))
                .Replace(clazz.Name, resourceName) ?? string.Empty;
            var stream = assembly.GetManifestResourceStream(resource);

            // A missing resource is reported as an ArgumentException naming it, never as a null
            // stream.
            if (stream == null)
            {
                throw new ArgumentException(string.Format("The specified embedded resource \"{0}\" is not found.", resourceName));
            }
            return stream;
        }

        public static string ReadEmbeddedResourceString(this Assembly assembly, Type clazz, string resourceName)
        {
            // The stream and the reader are both disposed when this returns, even when reading
            // throws.
            using (Stream stream = GetEmbeddedResourceStream(assembly, clazz, resourceName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
