using System.Windows.Media.Imaging;
using com.nortetor.cordage.amazon;
using ReadyShipper.Constants;
using ReadyShipper.Utils.Images;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// Account model for Amazon shipping. The engine account keeps no settings of its own, so the
    /// model only names it and lets it be activated or removed.
    /// </summary>
    public class AmazonShipperAccount : NativeShipperAccount<AmazonAccount, AmazonShipModule>
    {
        public override BitmapImage Logo => ImageProvider.GetImage(ImageKey.AmazonLogo);

        public override ShipCompanyType Company => ShipCompanyType.Amazon;

        public AmazonShipperAccount(AmazonAccount account) : base(account)
        {
            AccountAlias = "Amazon";
        }

        public static implicit operator AmazonShipperAccount(AmazonAccount account) => new AmazonShipperAccount(account);

        /// <summary>
        /// Nothing to write back: the engine account has no editable fields.
        /// </summary>
        public override void Save()
        {
        }
    }
}
