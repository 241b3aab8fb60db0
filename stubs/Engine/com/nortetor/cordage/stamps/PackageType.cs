// Stand-in for the shipping engine (com.nortetor.*): the Stamps.com package types.
namespace com.nortetor.cordage.stamps
{
    public static class PackageType
    {
        /// <summary>The names Stamps.com offers; the stand-in has no list from Stamps.com: none.</summary>
        public static string[] getAllPackageTypeNames() => new string[0];
    }
}
