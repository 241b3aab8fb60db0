/*
 * Shipping companies with fixed values 0 to 12, None being zero and the default.
 */
namespace ReadyShipper.Model.Shipping
{
    public enum ShipCompanyType
    {
        None = 0,
        Ups = 1,
        FedEx = 2,
        Stamps = 3,
        Visible = 4,
        EasyPost = 5,
        PitneyBowes = 6,
        Endicia = 7,
        Asendia = 8,
        DhlDe = 9,
        Amazon = 10,
        Usps = 11,
        ReadyCloud = 12
    }
}
