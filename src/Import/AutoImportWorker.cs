/*
 * Runs a timed auto-import of orders, from a local folder or an FTP location, on the period chosen
 * in its settings. A System.Timers.Timer tick calls Import, which has ImportWorker build an
 * importer from the selected map and then either processes ODBC once or hands this object to the
 * directory importer. For FTP sources, each tick first downloads the listed files into a fresh
 * temporary folder, and that folder is what the directory importer sees. The process callback
 * imports through ImportWorker, loads the imported ids into the Last Imported folder on the UI
 * thread, and deletes the FTP file once it has yielded orders. Progress, file name and
 * cancellation live here as IImportView properties that ImportWorker reads and writes.
 */
using ReadyShipper.Cordage.Settings;
using ReadyShipper.Utils;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Windows.Main;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using com.nortetor.cordage.autoimport;
using com.nortetor.cordage.data;
using com.nortetor.cordage.plugins.modules.autoimport;
using ReadyShipper.Constants;
using ReadyShipper.Model.Import;

namespace ReadyShipper.Import
{
    public class AutoImportWorker : PropertyNotifier, IImportTask, IImportView
    {
        public string SelectedPeriod
        {
            get { return _autoImportImplementation.getPeriod(); }
            set
            {
                // Each settings-backed setter returns early on an ordinal-equal value, so no
                // change notification is raised and the implementation is not written.
                if (String.Equals(SelectedPeriod, value, StringComparison.Ordinal))
                    return;
                _autoImportImplementation.setPeriod(value);
                OnPropertyChanged("SelectedPeriod");
            }
        }

        public string ImportType
        {
            get { return _autoImportImplementation.getImportType(); }
            set
            {
                if (String.Equals(ImportType, value, StringComparison.Ordinal))
                    return;
                _autoImportImplementation.setImportType(value);
                // ImportMap is computed from ImportType, so bindings on it are refreshed too.
                OnPropertyChanged("ImportMap");
                OnPropertyChanged("ImportType");
            }
        }

        public bool IsOverwriteExistingOrders
        {
            get { return _autoImportImplementation.isOverwriteExistingOrders(); }
            set
            {
                if (IsOverwriteExistingOrders == value)
                    return;
                // The Java setter takes a boxed java.lang.Boolean, so the bool is wrapped first.
                _autoImportImplementation.setOverwriteExistingOrders(new java.lang.Boolean(value));
                OnPropertyChanged("IsOverwriteExistingOrders");
            }
        }

        public string SourceFolder
        {
            get { return _autoImportImplementation.getSourceFolder(); }
            set
            {
                if (String.Equals(SourceFolder, value, StringComparison.Ordinal))
                    return;
                _autoImportImplementation.setSourceFolder(value);
                // IsFtp is derived from SourceFolder and is refreshed with it.
                OnPropertyChanged("IsFtp");
                OnPropertyChanged("SourceFolder");
            }
        }

        public string DestinationFolder
        {
            get { return _autoImportImplementation.getDestinationFolder(); }
            set
            {
                if (String.Equals(DestinationFolder, value, StringComparison.Ordinal))
                    return;
                _autoImportImplementation.setDestinationFolder(value);
                OnPropertyChanged("DestinationFolder");
            }
        }

        private readonly AutoImportImplementation _autoImportImplementation = new AutoImportImplementation();
        private readonly DirectoryImportImplementation _directoryImportImplementation = new DirectoryImportImplementation();
        private readonly ImportWorker _importWorker;
        /// <summary>
        /// Every tick runs Import on a thread-pool thread, not on the UI thread.
        /// </summary>
        private readonly System.Timers.Timer _importTimer = new System.Timers.Timer();

        /// <summary>
        /// Names from the last FTP directory listing; refilled on every tick with an FTP source.
        /// </summary>
        private List<string> FtpFiles = new List<string>();
        /// <summary>
        /// Temporary local folder that holds the current FTP downloads; it is deleted and recreated
        /// on each tick that finds FTP files.
        /// </summary>
        public string FtpSourceLocalFolder;

        /// <summary>
        /// {0} is filled with the name of the file that failed.
        /// </summary>
        private const string ErrorMessage = "Auto-import of {0} was not successful. Please check that this file has appropriate format and is not broken. You should either fix or remove it from the auto-import source.";
        /// <summary>
        /// Milliseconds, applied to every FTP list, download and delete request.
        /// </summary>
        private const int FTP_CONNECTION_TIMEOUT = 15000;

        private const string LinkToAutoImport = " <a href=\"http://readyshipper/core/import/autoimport/\">Fix</a>";

        public AutoImportWorker()
        {
            _importWorker = new ImportWorker(this);
        }

        public void Init()
        {
            // Removing before adding keeps exactly one subscription however often Init is called.
            // Until Init runs, the timer can tick with no handler attached.
            _importTimer.Elapsed -= _importTimer_Elapsed;
            _importTimer.Elapsed += _importTimer_Elapsed;
        }

        public virtual void Start()
        {
            Restart();
        }

        public virtual void Stop()
        {
            _importTimer.Stop();
        }

        public void ApplyNewPeriod()
        {
            Restart();
        }

        private void Restart()
        {
            _importTimer.Stop();
            // Matches the stored period text against each Period's toString. An unknown text or
            // OFF leaves the timer stopped, which is how auto-import is switched off.
            var period = Period.allPeriods.FirstOrDefault(p => p.toString() == SelectedPeriod);
            if (period == null || period == Period.OFF)
                return;
            // getMilliseconds sets the tick interval; a System.Timers.Timer repeats by default, so
            // imports keep recurring at this spacing.
            _importTimer.Interval = period.getMilliseconds();
            _importTimer.Start();
        }

        string IImportTask.getDestinationFolder()
        {
            return DestinationFolder;
        }

        OrderFileImporter IImportTask.getOrderFileImporter()
        {
            return _importWorker.Importer;
        }

        string IImportTask.getSourceFolder()
        {
            // When the source is FTP, the importer reads the downloaded local copies instead of
            // the remote URL.
            return IsFtp ? FtpSourceLocalFolder : SourceFolder;
        }

        bool IImportTask.isCancelling()
        {
            // Always false, so this task offers no cancellation through this interface.
            return false;
        }

        /// <summary>
        /// A null file marks the ODBC path, because Import calls this with null when the map is
        /// ODBC.
        /// </summary>
        bool IImportTask.process(java.io.File file)
        {
            try
            {
                // ImportWorker.Start passes FileName to the importer, so it has to be set before
                // Start runs.
                if (file != null)
                    FileName = file.getPath();
                var importedIds = _importWorker.Start();
                MainWindow.Instance.InUIthread(main =>
                    {
                        main.ViewModel.Selection.CurrentFolder = main.ViewModel.FoldersController.LastImported;
                        main.ViewModel.FoldersController.LastImported.Load(importedIds);
                        // With no new ids the Last Imported folder is still shown and loaded, but
                        // Inbox is not marked dirty and nothing is logged.
                        if (!importedIds.Any()) return;
                        main.MarkFolderAsDirty(main.ViewModel.FoldersController.Inbox);
                        if (file != null)
                            MainWindow.AddLog(String.Format("{0} new order(s) imported from {1}", importedIds.Count, file.getName()) + (IsFtp ? " via FTP" : ""), SeverityLevel.Warn, null, Brushes.DarkGreen);
                        else
                            MainWindow.AddLog(String.Format("{0} new order(s) imported via ODBC.", importedIds.Count), SeverityLevel.Warn, null, Brushes.DarkGreen);
                    });

                // The FTP file is deleted only after it yields at least one order. A file that
                // yields none stays on the server and is downloaded again on the next tick.
                // RemoveFtpFile does nothing for a local source.
                if (file != null && importedIds.Any()) RemoveFtpFile(file.getName());
            }
            catch (Exception ex)
            {
                var message = file != null ? String.Format(ErrorMessage, file.getName()) : "ODBC auto-import was not successful. Please check ODBC connection details and data.";
                ex.Log(message);
                MainWindow.AddErrorLogWithDispatcher("Auto Import", message + LinkToAutoImport);
            }

            // Returns true whether the import succeeded or failed; failures are reported only
            // through the logs.
            return true;
        }

        public virtual OrderMap ImportMap 
        {
            // SingleOrDefault throws if two maps share the same parser name; it returns null when
            // none match. The map handed on carries the "Overwrite existing orders" choice.
            get
            {
                var map = OrderMap.GetAllMaps().SingleOrDefault(m => m.ParserName == ImportType);
                if (map != null)
                    map.AllowDuplicateOrders = IsOverwriteExistingOrders;
                return map;
            }
        }

        private double _progressValue;
        public double ProgressValue
        {
            get { return _progressValue; }
            set
            {
                if (_progressValue == value) return;
                _progressValue = value;
                // The percent and visibility values depend on both progress fields, so they are
                // refreshed along with ProgressValue.
                OnPropertyChanged("AutoImportPercent");
                OnPropertyChanged("IsProgressVisible");
                OnPropertyChanged("ProgressValue");
            }
        }

        private int _progressMaximum;
        public int ProgressMaximum
        {
            get { return _progressMaximum; }
            set
            {
                if (_progressMaximum == value) return;
                _progressMaximum = value;
                OnPropertyChanged("AutoImportPercent");
                OnPropertyChanged("IsProgressVisible");
                OnPropertyChanged("ProgressMaximum");
            }
        }

        public int AutoImportPercent
        {
            // Example: ProgressValue 37 and ProgressMaximum 148 give 3700 / 148 = 25. A maximum of
            // 0 returns 0 instead of dividing by zero.
            get { return ProgressMaximum == 0 ? 0 : (int)((ProgressValue * 100) / ProgressMaximum); }
        }

        public Visibility IsProgressVisible
        {
            // Shown only while work is known and unfinished; 100 of 100 hides the bar, and so does
            // a maximum of 0.
            get { return ProgressMaximum > 0 && ProgressValue < ProgressMaximum ? Visibility.Visible : Visibility.Hidden; }
        }

        private bool _isCancelled;
        /// <summary>
        /// Only set through IImportView. ImportWorker polls it between orders in both of its steps.
        /// </summary>
        bool IImportView.IsCancelled
        {
            get
            {
                return _isCancelled;
            }
            set
            {
                if (_isCancelled == value) return;
                _isCancelled = value;
                OnPropertyChanged();
            }
        }

        private string _orderStartId;
        /// <summary>
        /// Together with OrderEndId, this decides which order-id criteria ImportWorker applies to
        /// the importer.
        /// </summary>
        string IImportView.OrderStartId
        {
            get { return _orderStartId; }
            set
            {
                if (string.Equals(_orderStartId, value, StringComparison.Ordinal)) return;
                _orderStartId = value;
                OnPropertyChanged();
            }
        }

        private string _orderEndId;
        string IImportView.OrderEndId
        {
            get { return _orderEndId; }
            set
            {
                if (string.Equals(_orderEndId, value, StringComparison.Ordinal)) return;
                _orderEndId = value;
                OnPropertyChanged();
            }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (string.Equals(_fileName, value, StringComparison.Ordinal)) return;
                _fileName = value;
                OnPropertyChanged();
            }
        }

        private string _stepDescription;
        public string StepDescription
        {
            get { return _stepDescription; }
            set
            {
                if (string.Equals(_stepDescription, value, StringComparison.Ordinal)) return;
                _stepDescription = value;
                OnPropertyChanged();
            }
        }

        private void _importTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Detaching the handler while Import runs means ticks that fire during a long import
            // call nothing, so imports do not overlap.
            _importTimer.Elapsed -= _importTimer_Elapsed;
            try
            {
                Import();
            }
            finally
            {
                // The finally block re-attaches the handler even if Import throws. Removing it
                // first prevents a second subscription.
                _importTimer.Elapsed -= _importTimer_Elapsed;
                _importTimer.Elapsed += _importTimer_Elapsed;
            }
        }

        protected virtual void Import()
        {
            try
            {
                // If this returns false, no importer can be built for the current map, and the
                // tick is skipped.
                if (!_importWorker.Init())
                {
                    Log.Trace("Autoimport didn't run. Failed to initialize.");
                    return;
                }

                // FTP files must be downloaded before the directory importer runs, because it
                // reads FtpSourceLocalFolder.
                FtpPreparation();

                // Each read of ImportMap repeats the map search, so both checks here look up the
                // current ImportType.
                if (ImportMap != null && ImportMap.IsOdbc)
                {
                    Log.Trace("Autoimport - invoked ODBC importer.");
                    (this as IImportTask).process(null);
                }
                else
                {
                    Log.Trace("Autoimport - invoked directory importer.");
                    // This object is passed as the IImportTask, and its explicit interface members
                    // supply the source folder, destination and importer.
                    _directoryImportImplementation.doImport(this);
                }

            }
            catch (Exception ex)
            {
                ex.Log();
                MainWindow.AddErrorLogWithDispatcher("Auto Import", ex.Message + LinkToAutoImport);
            }
        }

        /// <summary>
        /// Any SourceFolder beginning with "ftp" counts as remote; a null SourceFolder counts as
        /// local.
        /// </summary>
        public bool IsFtp { get { return SourceFolder?.StartsWith("ftp") ?? false; } }

        private void FtpPreparation()
        {
            if (!IsFtp) return;

            InitFtpFiles();
            // If the listing is empty or fails, nothing is downloaded and the earlier temporary
            // folder is left in place.
            if (!FtpFiles.Any()) return;

            Log.Trace(String.Format("Found {0} FTP files for processing. ", FtpFiles.Count));

            if (!String.IsNullOrEmpty(FtpSourceLocalFolder) && Directory.Exists(FtpSourceLocalFolder))
            {
                // The recursive delete removes the previous tick's downloads before the new ones
                // are fetched.
                Directory.Delete(FtpSourceLocalFolder, true);
            }
            FtpSourceLocalFolder = CreateTemporaryAutoImportDirectory();
            foreach (var ftpFile in FtpFiles)
            {
                CopyFtpFile(ftpFile);
            }
        }

        private void RemoveFtpFile(string ftpFile)
        {
            if (!IsFtp || string.IsNullOrEmpty(ftpFile)) return;
            // The path is built as SourceFolder + "/" + name, with the listed name as it was
            // returned.
            var ftpFilePath = SourceFolder + "/" + ftpFile;
            Log.Trace(String.Format("Removing `{0}` ... ", ftpFilePath));

            try
            {
                var ftpRequest = (FtpWebRequest)WebRequest.Create(ftpFilePath);
                ftpRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                ftpRequest.UsePassive = Settings7.Instance.AutoimportFtpPassiveMode;
                ftpRequest.Timeout = FTP_CONNECTION_TIMEOUT;
                ftpRequest.Credentials = new NetworkCredential(Settings7.Instance.AutoimportFtpUsername, Settings7.Instance.AutoimportFtpPassword);
                using (var response = (FtpWebResponse)ftpRequest.GetResponse())
                {
                    Log.Trace(String.Format("Removed `{0}`. Code: ", ftpFilePath) + response.StatusCode);
                }
            }
            catch (WebException ex)
            {
                // A "File unavailable" error, matched by message text, is ignored without logging.
                if (ex.Message.Contains("File unavailable")) return;
                MainWindow.AddErrorLog(String.Format("Unable to remove file {0} from FTP server {1}", ftpFile, SourceFolder));
                ex.Log();
            }
            catch (UriFormatException ex)
            {
                MainWindow.AddErrorLog(String.Format("Unable to construct Uri for {0} from FTP server {1}", ftpFile, SourceFolder));
                ex.Log();
            }
        }

        private void CopyFtpFile(string ftpFile)
        {
            if (String.IsNullOrEmpty(FtpSourceLocalFolder))
            {
                Log.Error("Source folder is not set");
                return;
            }

            var ftpFilePath = SourceFolder + "/" + ftpFile;
            Log.Trace(String.Format("Copying `{0}` ... ", ftpFilePath));
            // Path.GetFileName drops any directory part of the listed name, so every download
            // lands directly in the temporary folder.
            var targetFile = Path.Combine(FtpSourceLocalFolder, Path.GetFileName(ftpFile));
            Log.Trace(String.Format("Local copy location {0}.", targetFile));

            try
            {
                var ftpRequest = (FtpWebRequest)WebRequest.Create(ftpFilePath);
                ftpRequest.Method = WebRequestMethods.Ftp.DownloadFile;
                ftpRequest.UsePassive = Settings7.Instance.AutoimportFtpPassiveMode;
                ftpRequest.Timeout = FTP_CONNECTION_TIMEOUT;
                ftpRequest.Credentials = new NetworkCredential(Settings7.Instance.AutoimportFtpUsername, Settings7.Instance.AutoimportFtpPassword);
                using (var response = (FtpWebResponse)ftpRequest.GetResponse())
                {
                    using (var responseStream = response.GetResponseStream())
                    using (Stream fileOnDevice = File.Create(targetFile))
                    {
                        // If the response has no stream, the local file is still created but left
                        // empty.
                        responseStream?.CopyTo(fileOnDevice);
                    }
                }
                Log.Trace(String.Format("Copied {0}.", targetFile));

            }
            catch (WebException ex)
            {
                if (ex.Message.Contains("File unavailable")) return;
                MainWindow.AddErrorLog(String.Format("Unable to copy file {0} from FTP server {1}", ftpFile, SourceFolder));
                ex.Log();
            }
            catch (UriFormatException ex)
            {
                MainWindow.AddErrorLog(String.Format("Unable to construct Uri for {0} from FTP server {1}", ftpFile, SourceFolder));
                ex.Log();
            }
        }

        private void InitFtpFiles()
        {
            FtpFiles.Clear();
            if (!IsFtp) return;
            try
            {
                Log.Trace(String.Format("Url: {0}, username: {1}", SourceFolder, Settings7.Instance.AutoimportFtpUsername));
                var ftpRequest = (FtpWebRequest)WebRequest.Create(SourceFolder);
                // ListDirectory returns one name per line, and each line becomes one FtpFiles
                // entry.
                ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
                ftpRequest.UsePassive = Settings7.Instance.AutoimportFtpPassiveMode;
                ftpRequest.Timeout = FTP_CONNECTION_TIMEOUT;
                ftpRequest.Credentials = new NetworkCredential(Settings7.Instance.AutoimportFtpUsername, Settings7.Instance.AutoimportFtpPassword);
                using (var response = ftpRequest.GetResponse())
                {
                    using (var responseStream = response.GetResponseStream())
                    {
                        if (responseStream == null) return;
                        using (var sr = new StreamReader(responseStream))
                        {
                            while (!sr.EndOfStream)
                            {
                                FtpFiles.Add(sr.ReadLine());
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // On a failed listing FtpFiles stays empty, because it was cleared above. The
                // message tells the user the attempt repeats after SelectedPeriod.
                MainWindow.AddLogWithDispatcher(String.Format("No access to the source folder {0}, the operation will be repeated in {1}", SourceFolder, SelectedPeriod), SeverityLevel.Warn, null, null);
                ex.Log();
            }
        }

        private string CreateTemporaryAutoImportDirectory()
        {
            // Env.GetTemporalSubDirectory supplies the path; CreateDirectory does nothing if the
            // directory already exists.
            var path = Env.GetTemporalSubDirectory("auto-import");
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
