// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.packages.shipment, which the program imports.
namespace com.nortetor.cordage.packages.shipment
{
    internal static class ShipmentNamespace
    {
    }
}
