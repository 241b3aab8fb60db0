// Stand-in for the shipping engine (com.nortetor.*): an import the directory importer runs file by file.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.autoimport
{
    public interface IImportTask
    {
        string getSourceFolder();

        string getDestinationFolder();

        OrderFileImporter getOrderFileImporter();

        bool isCancelling();

        /// <summary>Imports one file; true when it was processed and may be moved to the destination folder.</summary>
        bool process(java.io.File file);
    }
}
