/*
 * Exposes the wizard's map as an OrderMap, null for other kinds.
 */
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    public class ImportMapTypeViewModel : MapTypeViewModel
    {
        public OrderMap ImportMap => Map as OrderMap;
    }
}
