/*
 * Backs the label and forms settings page. It lists the printing forms from PrintWorker.Settings
 * and resolves the form for the current shipping profile. The default profile uses the global
 * selected form; any other profile stores the form's path in its own FormStyle. Logo, barcode and
 * pricing options come from global preferences, and terms from the profile. A preview prints a
 * sample order to a temporary PDF through PrintWorker, waits on a background task until the file
 * can be opened, and renders its first page as a bitmap. IsPreviewInProgress lets only one preview
 * run at a time, and ResetUI clears it when a preview finishes or fails.
 */
using com.nortetor.cordage.config;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.rendering;
using org.json;
using ReadyShipper.Model;
using ReadyShipper.Printing;
using ReadyShipper.Utils.Extensions;
using ReadyShipper.Utils.PropertyNotifiers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using ReferenceBarcodeContent = com.nortetor.cordage.config.Preferences.ReferenceBarcodeContent;
using ShippingProfile = ReadyShipper.Model.ShippingProfile;

namespace ReadyShipper.ViewModels.Settings
{
    public class LabelsAndFormsViewModel : PropertyNotifier
    {
        private ObservableCollection<PrintingForm> _labels;
        private PrintWorker _printWorker;
        private BitmapSource _previewImage;
        private bool _isPreviewImageSpinnerVisible;
        private bool _isFormComboEnabled;
        private bool _isFormComboVisible;
        private bool _isPreviewInProgress;

        /// <summary>
        /// A copy of AllLabelForms taken in the constructor. This class never updates it
        /// afterwards.
        /// </summary>
        public ObservableCollection<PrintingForm> Labels
        {
            get => _labels;
            private set
            {
                if (object.Equals(_labels, value))
                {
                    return;
                }

                _labels = value;
                OnPropertyChanged(nameof(Labels));
            }
        }

        /// <summary>
        /// Display names of every ReferenceBarcodeContent value. CurrentBarcode reads and writes
        /// the preference using these names.
        /// </summary>
        public List<string> BarCodeItems => BarcodeItemDisplayNames;

        /// <summary>
        /// CurrentLabel, the visibility flags and Terms all depend on which profile is active, so a
        /// new profile re-raises every one of them.
        /// </summary>
        protected ShippingProfile Profile
        {
            get => _profile;
            private set
            {
                if (object.Equals(_profile, value))
                {
                    return;
                }

                _profile = value;
	                                OnPropertyChanged(nameof(CurrentLabel));
		OnPropertyChanged(nameof(IsStandardLandscape));
		OnPropertyChanged(nameof(IsTermsVisible));
		OnPropertyChanged(nameof(IsAllInOneLabelVisible));
		OnPropertyChanged(nameof(IsLogoVisible));
		OnPropertyChanged(nameof(IsBarcodeVisible));
		OnPropertyChanged(nameof(IsHidePricingVisible));
		OnPropertyChanged(nameof(IsStandardPortrait));
OnPropertyChanged(nameof(Terms));
                OnPropertyChanged(nameof(Profile));
            }
        }

                /// <summary>
                /// CurrentLabel reads PrintWorker.Settings, so replacing the worker re-raises the
                /// form-dependent properties.
                /// </summary>
                protected PrintWorker PrintWorker
        {
            get => _printWorker;
            private set
            {
                if (object.Equals(_printWorker, value))
                {
                    return;
                }

                _printWorker = value;

            					                                OnPropertyChanged(nameof(CurrentLabel));
		                OnPropertyChanged(nameof(IsStandardLandscape));
		                OnPropertyChanged(nameof(IsTermsVisible));
		                OnPropertyChanged(nameof(IsAllInOneLabelVisible));
		                OnPropertyChanged(nameof(IsLogoVisible));
		                OnPropertyChanged(nameof(IsBarcodeVisible));
		                OnPropertyChanged(nameof(IsHidePricingVisible));
		                OnPropertyChanged(nameof(IsStandardPortrait));
		                OnPropertyChanged(nameof(PrintWorker));
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so Profile is never null while the
        /// constructor reads CurrentLabel.
        /// </summary>
        private ShippingProfile _profile = DefaultShippingProfile.Instance;

        public LabelsAndFormsViewModel(PrintWorker printWorker)
        {
            // The inner assignment sets PrintWorker before its Settings are read.
            Labels = new ObservableCollection<PrintingForm>((PrintWorker = printWorker).Settings.AllLabelForms);

            // InitSampleOrder logs and swallows its own failures. InitSampleIMbOrder has no catch,
            // so an exception from reading or parsing its file propagates out of the constructor.
            InitSampleOrder();
			InitSampleIMbOrder();

            PropertyChanged += LabelsAndFormsViewModel_PropertyChanged;
        }

        private void LabelsAndFormsViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a pricing change re-renders the preview here. Every other notification,
            // including the many this class raises itself, is ignored.
            if (e.PropertyName != nameof(ShowPricing)) return;
            Refresh();
        }
        
        public void ApplyForShippingProfile(ShippingProfile shippingProfile)
        {
        // A null profile falls back to the default one, so CurrentLabel never dereferences a null
        // Profile.
        Profile = shippingProfile ?? DefaultShippingProfile.Instance;

        // Both sample orders get the same profile id, an empty string for the default profile, so
        // either preview order reflects the chosen profile.
        _sampleOrder.CordageOrder.setShippingProfile(Profile is DefaultShippingProfile ? "" : Profile?.Id);
        _sampleImbOrder.CordageOrder.setShippingProfile(Profile is DefaultShippingProfile ? "" : Profile?.Id);

	// Raised even when the same profile is passed again: the Profile setter returns early in that
	// case and would not notify.
	OnPropertyChanged(nameof(Terms));
        Refresh();
        }

        private readonly Order _sampleOrder = new Order();

        /// <summary>
        /// On failure the error is logged and _sampleOrder keeps its empty source.
        /// </summary>
        private void InitSampleOrder()
        {
            try
            {
                var job = new JSONObject(new JSONTokener(
                    System.IO.File.ReadAllText(Env.GetAppSubDirectory(@"Resources\Printing\preview_form_order.json"))));

                var order = com.nortetor.cordage.readycloud.parsers.OrderJsonParser.parse(job);
                order.setReadyCloudId(com.nortetor.cordage.util.dbtypes.DBLong.of(0));
                _sampleOrder.ChangeSource(order);
            }
            catch (Exception e)
            {
                e.Log();
            }            
        }
        
        private readonly Order _sampleImbOrder = new Order();

        private void InitSampleIMbOrder()
        {
            var job = new JSONObject(new JSONTokener(System.IO.File.ReadAllText(Env.GetAppSubDirectory(@"Resources\Printing\preview_form_imb_order.json"))));

            var order = com.nortetor.cordage.readycloud.parsers.OrderJsonParser.parse(job);
            order.setReadyCloudId(com.nortetor.cordage.util.dbtypes.DBLong.of(0));
            _sampleImbOrder.ChangeSource(order);
        }

        public PrintingForm CurrentLabel
        {
            // For a non-default profile this looks for the form whose Path equals
            // Profile.FormStyle and falls back to the global selected form when none matches.
            get => Profile is DefaultShippingProfile
                ? PrintWorker.Settings.SelectedForm
                : PrintWorker.Settings.AllLabelForms.Find(f => Profile.FormStyle.Equals(f.Path)) ??
                  PrintWorker.Settings.SelectedForm;

            set
            {
                // Compared against the resolved form, so choosing the form already in effect
                // neither stores nor previews anything.
                if (object.Equals(CurrentLabel, value))
                {
                    return;
                }

                if (Profile is DefaultShippingProfile)
                {
                    PrintWorker.Settings.SelectedForm = value;
                }
                else
                {
                    // A non-default profile stores only the path. CurrentLabel resolves it again
                    // through AllLabelForms on each read.
                    Profile.FormStyle = value?.Path;
                }

                // If a preview is already running, DisplayPreview returns without rendering this
                // form; a later Refresh renders it.
                DisplayPreview(value);
                
				OnPropertyChanged(nameof(IsStandardLandscape));
		OnPropertyChanged(nameof(IsTermsVisible));
		OnPropertyChanged(nameof(IsAllInOneLabelVisible));
		OnPropertyChanged(nameof(IsLogoVisible));
		OnPropertyChanged(nameof(IsBarcodeVisible));
		OnPropertyChanged(nameof(IsHidePricingVisible));
		OnPropertyChanged(nameof(IsStandardPortrait));
OnPropertyChanged(nameof(CurrentLabel));
            }
        }

        public BitmapSource PreviewImage
        {
            get => _previewImage;
            set
            {
                if (object.Equals(_previewImage, value))
                {
                    return;
                }

                _previewImage = value;
                OnPropertyChanged(nameof(PreviewImage));
            }
        }

        public bool IsPreviewImageSpinnerVisible
        {
            get => _isPreviewImageSpinnerVisible;
            set
            {
                if (_isPreviewImageSpinnerVisible == value)
                {
                    return;
                }

                _isPreviewImageSpinnerVisible = value;
                OnPropertyChanged(nameof(IsPreviewImageSpinnerVisible));
            }
        }

        public bool IsFormComboEnabled
        {
            get => _isFormComboEnabled;
            set
            {
                if (_isFormComboEnabled == value)
                {
                    return;
                }

                _isFormComboEnabled = value;
                OnPropertyChanged(nameof(IsFormComboEnabled));
            }
        }
		
	    /// <summary>
	    /// This and the derived flags below match the current form's name exactly against the two
	    /// standard form names. No form, or any other name, makes all of them false.
	    /// </summary>
	    public bool IsTermsVisible => IsStandardLandscape || IsStandardPortrait;

	    public bool IsFormComboVisible
        {
            get => _isFormComboVisible;
            set
            {
                if (_isFormComboVisible == value)
                {
                    return;
                }

                _isFormComboVisible = value;
                OnPropertyChanged(nameof(IsFormComboVisible));
            }
        }
	    
	    public bool IsAllInOneLabelVisible => IsStandardPortrait || IsStandardLandscape;
	    
	    /// <summary>
	    /// The logo and barcode settings live in global preferences, not on a profile, so they are
	    /// shown only for the default profile.
	    /// </summary>
	    public bool IsLogoVisible => (IsStandardLandscape || IsStandardPortrait) && Profile is DefaultShippingProfile;

	    public bool IsBarcodeVisible => (IsStandardLandscape || IsStandardPortrait) && Profile is DefaultShippingProfile;
	    
	    public bool IsHidePricingVisible => IsStandardLandscape;
	    
	    public string Terms
        {
            // Reads and writes the active profile, so the default profile's terms live on
            // DefaultShippingProfile.Instance.
            get => Profile.Terms;
            set
            {
                if (string.Equals(Terms, value, StringComparison.Ordinal))
                {
                    return;
                }

                Profile.Terms = value;
                OnPropertyChanged(nameof(Terms));
            }
        }

        public string LogoPath
        {
            // Read from preferences on every access. It is null when the stored value's ToObject()
            // is null.
            get => PreferencesProvider.getPreferences().getValue(RegistryKey.SETTINGS_LOGO_PATH).ToObject()?.ToString();
            set
            {
                if (string.Equals(LogoPath, value, StringComparison.Ordinal))
                {
                    return;
                }

                PreferencesProvider.getPreferences().setValue(RegistryKey.SETTINGS_LOGO_PATH, value);
                // The cached logo is dropped so that later renders load the newly chosen file.
                PreferencesProvider.getPreferences().clearOptionsCachedLogo();
                OnPropertyChanged(nameof(LogoPath));
            }
        }

        public string CurrentBarcode
        {
            get
            {
                var result = PreferencesProvider.getPreferences().getValue(RegistryKey.SETTINGS_FORM_REFERENCE_BARCODE).ToObject();
                // Any stored value that is not a ReferenceBarcodeContent, including null, is shown
                // as NONE.
                if (result is ReferenceBarcodeContent)
                {
                    return ((ReferenceBarcodeContent)result).getDisplayName();
                }
                return ReferenceBarcodeContent.NONE.getDisplayName();
            }
            set
            {
                if (string.Equals(CurrentBarcode, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Maps the display name back to its ReferenceBarcodeContent before storing it.
                PreferencesProvider.getPreferences().setValue(RegistryKey.SETTINGS_FORM_REFERENCE_BARCODE, ReferenceBarcodeContent.getByDisplayName(value));
                OnPropertyChanged(nameof(CurrentBarcode));
            }
        }

        public virtual void Refresh()
        {
            DisplayPreview(CurrentLabel);
        }

        /// <summary>
        /// Guards DisplayPreview so only one preview runs at a time. ResetUI is the only place it
        /// is cleared.
        /// </summary>
        private bool IsPreviewInProgress
        {
            get => _isPreviewInProgress;
            set
            {
                if (_isPreviewInProgress == value)
                {
                    return;
                }

                _isPreviewInProgress = value;
                OnPropertyChanged(nameof(IsPreviewInProgress));                
            }
        }

        private void DisplayPreview(PrintingForm printingForm)
        {            
            // A null form or a preview already in progress is ignored, not queued.
            if (printingForm == null || IsPreviewInProgress)
            {
                return;
            }

            IsPreviewInProgress = true;
            try
            {
                PreviewImage = null;
                IsFormComboEnabled = false;
                IsFormComboVisible = true;
                IsPreviewImageSpinnerVisible = true;

                // The same path is captured for the success callback, which later waits on this
                // file.
                var fileName = Env.GetTemporaryFilePath();

		// IMb forms preview with the separate IMb sample order; every other form uses the standard
		// sample.
		var order = !printingForm.IsIMb ? _sampleOrder : _sampleImbOrder;

		// The success callback ends in ResetUI through RenderPDFAsImageCallback's finally, and the
		// error callback calls ResetUI directly. Either way IsPreviewInProgress is cleared and the
		// next preview can start.
		PrintWorker.EnqueuePreview(order, fileName, printingForm, () => RenderPDFAsImageCallback(fileName), OnPreviewFormError, null);

                
            }
            catch (Exception e)
            {
                // A synchronous failure here resets the UI at once; otherwise the in-progress
                // guard would never clear.
                e.Log(@"Failed to display form preview");
                ResetUI();
            }
        }

        private void OnPreviewFormError()
        {
            ResetUI();
        }

        private void RenderPDFAsImageCallback(string filePath)
        {            
            // Reading and rendering run on a thread-pool task, so PreviewImage is set and its
            // PropertyChanged raised off the calling thread.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // If the file never becomes readable, PreviewImage stays null; the finally
                    // still resets the UI.
                    if (!TryReadPDFFile(filePath))
                    {
                        Log.Error($"RenderPDFAsImageCallback: failed to read file {filePath}");
                        return;
                    }
                    
                    PreviewImage = ConvertPDFToImage(filePath);
                }
                catch (Exception e)
                {
                    e.Log($"Failed to convert {filePath} to PNG.");
                }
                finally
                {
                    ResetUI();
                }
            });
        }

        private void ResetUI()
        {
            IsPreviewInProgress = false;
            IsFormComboEnabled = true;
            IsPreviewImageSpinnerVisible = false;
            IsFormComboVisible = true;
  
          // Profile is re-raised here even though it has not changed.
          OnPropertyChanged(nameof(Profile));
        }
	
	         public bool IsStandardLandscape => @"Standard Landscape" == CurrentLabel?.Name;
    
     public bool IsStandardPortrait => @"Standard Portrait" == CurrentLabel?.Name;

        private bool TryReadPDFFile(string filePath)
        {
            // Up to 11 checks with 100 ms sleeps between them. Each failed check decrements count
            // from 10, and the loop stops once count reaches 0, so it waits about one second at
            // most before returning the last result.
            var count = 10;
            bool canRead;
            while (!(canRead = CanReadFile(filePath)) && count-- > 0)
            {
                Log.Error($@"TryReadPDFFile: cannot open PDF file {filePath}. Retrying in 100 ms.");
                Thread.Sleep(100);
            }

            return canRead;
        }

        private bool CanReadFile(string filePath)
        {
            try
            {
                // Opening with FileShare.None succeeds only while no other handle holds the file,
                // which is used as the sign that the PDF is ready. Any exception counts as not
                // readable.
                using (var _ = System.IO.File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        private BitmapSource ConvertPDFToImage(string fileName)
        {
            // Only page 0 is rendered. The document is closed in finally even if rendering or
            // conversion throws.
            var document = PDDocument.load(new java.io.File(fileName));
            try
            {
                var pdfRenderer = new PDFRenderer(document);
                using (var image = pdfRenderer.renderImage(0).getBitmap())
                {
                    return image.ToBitmapImage();
                }
            }
            finally
            {
                document.close();
            }
        }

        public bool ShowPricing
        {
            // Stored in global preferences. A change made through the setter triggers Refresh
            // through the PropertyChanged handler.
            get { return PreferencesProvider.getPreferences().isSettingsFormShowPricing(); }
            set
            {
                if (ShowPricing == value) return;
                PreferencesProvider.getPreferences().setSettingsFormShowPricing(value);
                OnPropertyChanged(nameof(ShowPricing));
            }
        }

        /// <summary>
        /// Built once when the type is first used, in the order values() returns.
        /// </summary>
        private static readonly List<string> BarcodeItemDisplayNames =
            ReferenceBarcodeContent.values().Select(s => s.getDisplayName()).ToList();
    }
}
