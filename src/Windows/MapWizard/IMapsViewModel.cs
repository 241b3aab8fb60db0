/*
 * Manages saved maps around a SelectedMap: activate, delete, export a source file to a destination
 * path, and reimport from a file path, which returns a bool.
 */
using ReadyShipper.Model.MapWizard;
using System.ComponentModel;

namespace ReadyShipper.Windows.MapWizard
{
    public interface IMapsViewModel : INotifyPropertyChanged
    {
        IMap SelectedMap { get; set; }

        void Activate();
        void DeleteMap();
        void ExportMap(string sourceFileName, string destinationFilePath);
        bool ReimportMap(string filePath);
    }
}
