/*
 * Shipping methods with fixed values 0 to 19, Empty being zero and thus the default; EasyPost and
 * Amazon service levels are separate members.
 */
namespace ReadyShipper.Enumerators
{
    public enum ShipVia
    {
        Empty = 0,
        Endicia = 1,
        UpsOnline = 2,
        MailInnovations = 3,
        Stamps = 4,
        FedEx = 5,
        FedExSmartPost = 6,
        Usps = 7,
        PitneyBowes = 8,
        Asendia = 9,
        AddressLabel = 10,
        EasyPostStandard = 11,
        EasyPostExpedited = 12,
        EasyPostPriority = 13,
        EasyPostCanada = 14,
        DhlDe = 15,
        AmazonStandard = 16,
        AmazonExpedited = 17,
        AmazonPriority = 18,
        Genie = 19,
    }
}
