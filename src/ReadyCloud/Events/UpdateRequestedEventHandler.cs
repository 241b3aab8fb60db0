/*
 * Contravariant in T, so a handler for a base entity type also fits derived types.
 */
using ReadyShipper.Cordage;

namespace ReadyShipper.ReadyCloud.Events
{
    public delegate void UpdateRequestedEventHandler<in T>(T entity) where T : ICordageDataEntity;
}
