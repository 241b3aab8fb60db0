using System.Collections.Generic;

namespace ReadyShipper.Constants
{
    public static class PackageTypes
    {
        /// <summary>
        /// The kinds a saved packaging can be; each call returns a new list.
        /// </summary>
        public static List<string> GetPackageTypes()
        {
            return new List<string>
            {
                "Box",
                "Envelope",
                "Pak",
                "Tube",
                "Soft Pack",
                "Pallet"
            };
        }
    }
}
