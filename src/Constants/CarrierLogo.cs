using System.Windows.Media.Imaging;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Constants
{
    public static class CarrierLogo
    {
        /// <summary>
        /// The logo of the carrier whose name contains one of the known carrier names, in any case;
        /// null for an unknown carrier.
        /// </summary>
        public static BitmapImage GetLogoImageByCarrierName(string carrierName)
        {
            var key = GetImageKey(carrierName ?? string.Empty);
            return key == null ? null : ImageProvider.GetImage(key.Value);
        }

        private static ImageKey? GetImageKey(string name)
        {
            bool Has(string part) => name.ContainsIgnoreCase(part);

            // USPS is checked before UPS, whose letters it contains.
            if (Has("USPS")) return ImageKey.UspsLogo;
            if (Has("UPS")) return ImageKey.UpsLogo;
            if (Has("FedEx")) return ImageKey.FedExLogo;
            if (Has("Stamps")) return ImageKey.StampsLogo;
            if (Has("Endicia")) return ImageKey.EndiciaLogo;
            if (Has("Pitney")) return ImageKey.PitneyBowesLogo;
            if (Has("Visible")) return ImageKey.VisibleLogo;
            if (Has("Amazon")) return ImageKey.AmazonLogo;
            if (Has("Asendia")) return ImageKey.AsendiaLogo;
            if (Has("EasyPost")) return ImageKey.EasyPostLogo;
            if (Has("DHL") || Has("Deutsche Post")) return ImageKey.DhlDeLogo;
            return null;
        }
    }
}
