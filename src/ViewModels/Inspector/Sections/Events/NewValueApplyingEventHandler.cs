/*
 * Delegate passing the inspector section applying a new value; T must be both a PropertyNotifier
 * and an ICordageDataEntity.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector.Sections.Events
{
    public delegate void NewValueApplyingEventHandler<T>(InspectorSectionViewModel<T> sender) where T : PropertyNotifier, ICordageDataEntity;
}
