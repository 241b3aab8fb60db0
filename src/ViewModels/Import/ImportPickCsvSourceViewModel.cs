using com.nortetor.cordage.tablestorage;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.MapWizard;

namespace ReadyShipper.ViewModels.Import
{
    /// <summary>
    /// Source step for a CSV map: a sample file gives the columns the fields can be linked to.
    /// </summary>
    public class ImportPickCsvSourceViewModel : MapSourceViewModel
    {
        private string _csvFileName;

        public string CsvFileName
        {
            get => _csvFileName;
            set
            {
                if (string.Equals(_csvFileName, value, System.StringComparison.Ordinal))
                    return;
                _csvFileName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Continue needs at least two headers: the "don't import" choice and one column.
        /// </summary>
        public override bool IsContinueEnabled => Map?.Headers.Count > 1;

        /// <summary>
        /// Reads the header line of the file in the map's encoding and delimiter; a file that cannot
        /// be read is reported and leaves no columns.
        /// </summary>
        public void ParseCsvFile(string fileName)
        {
            var map = Map as OrderMap;
            var parser = new CSVParser(fileName, map?.SelectedEncoding, map?.IsTabDelimited == true ? '\t' : ',');
            parser.call();
            if (parser.exception != null)
            {
                UIDiagnostic.Error("Unable to read {0}: {1}", fileName, parser.exception.Message);
                SourceSelected(null);
                return;
            }
            SourceSelected(parser.getColumns());
        }

        public void Clear()
        {
            CsvFileName = null;
            ResetSource();
        }
    }
}
