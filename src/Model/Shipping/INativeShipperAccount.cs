/*
 * An account with a shipping company: logo, company, ids and alias, validated and active flags,
 * plus saving, removing and activating.
 */
using System.Windows.Media.Imaging;

namespace ReadyShipper.Model.Shipping
{
    public interface INativeShipperAccount
    {
        BitmapImage Logo { get; }
        ShipCompanyType Company { get; }
        string InternalId { get; }
        string AccountAlias { get; }
        string AccountId { get; }
        bool IsValidated { get; }
        bool IsActive { get; }
        void Save();
        void Remove();
        void Activate();
    }
}
