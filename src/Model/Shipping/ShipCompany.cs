using System.Windows.Media.Imaging;

namespace ReadyShipper.Model.Shipping
{
    /// <summary>
    /// A carrier offered when adding an account, with its logo.
    /// </summary>
    public class ShipCompany
    {
        public ShipCompanyType Company { get; }

        public BitmapImage Logo { get; }

        /// <summary>
        /// The place in the carrier list, which follows the order of ShipCompanyType.
        /// </summary>
        public int IndexNumber => (int)Company;

        public ShipCompany(ShipCompanyType company, BitmapImage logo)
        {
            Company = company;
            Logo = logo;
        }
    }
}
