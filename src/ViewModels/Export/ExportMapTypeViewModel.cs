using ReadyShipper.Model.Export;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Export
{
    /// <summary>
    /// Destination steps of the export map wizard that work on the map's own settings.
    /// </summary>
    public class ExportMapTypeViewModel : MapTypeViewModel
    {
        public ExportOrderMap ExportMap => Map as ExportOrderMap;
    }
}
