/*
 * Field-mapping wizard page over a settable IMap; Activate takes a page number as a byte, and
 * SaveMapping stores the mapping.
 */
using ReadyShipper.Model.MapWizard;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IFieldsMappingViewModel : INavigationViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        IMap Map { get; set; }

        void Activate(byte page);

        void SaveMapping();
    }
}
