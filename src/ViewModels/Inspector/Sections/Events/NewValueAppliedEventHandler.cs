/*
 * Delegate passing the inspector section whose new value was applied; T must be both a
 * PropertyNotifier and an ICordageDataEntity.
 */
using ReadyShipper.Cordage;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Inspector.Sections.Events
{
    public delegate void NewValueAppliedEventHandler<T>(InspectorSectionViewModel<T> sender) where T : PropertyNotifier, ICordageDataEntity;
}
