using System;
using System.IO;
using ReadyShipper.Cordage;
using ReadyShipper.Model;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.ViewModels.Insurance.InsureShield.Issues;
using StringComparison = System.StringComparison;
using Task = System.Threading.Tasks.Task;

namespace ReadyShipper.ViewModels.Insurance.InsureShield
{
    /// <summary>
    /// Backs the window that sends a document for the review of one box's InsureShield claim:
    /// checks the chosen file and hands it to the InsureShield provider.
    /// </summary>
    public class UploadDocumentViewModel : PropertyNotifier
    {
        /// <summary>
        /// The provider takes documents of up to 5 MB.
        /// </summary>
        private const long MaxDocumentSize = 5 * 1024 * 1024;

        private Box _box = new Box();
        private string _documentFilePath;

        public UploadDocumentIssuesViewModel Issues { get; } = new UploadDocumentIssuesViewModel();

        public string OrderNumber => this._box.GetOrder()?.OrderNumber;

        public string TrackingNumber => this._box.TrackingNumber;

        public string DocumentFilePath
        {
            get => this._documentFilePath;
            set
            {
                if (String.Equals(this._documentFilePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._documentFilePath = value;
                this.OnPropertyChanged();
            }
        }

        public void Load(Box box)
        {
            this._box = box;
            this.OnPropertyChanged(null);
        }

        public bool Validate()
        {
            this.Issues.CleanIssues();

            if (String.IsNullOrWhiteSpace(this.DocumentFilePath))
            {
                this.Issues.AddIssue(UploadDocumentIssueType.FilePathEmpty);
            }
            else if (!File.Exists(this.DocumentFilePath))
            {
                this.Issues.AddIssue(UploadDocumentIssueType.DocumentDoesNotExist);
            }
            else if (new FileInfo(this.DocumentFilePath).Length > MaxDocumentSize)
            {
                this.Issues.AddIssue(UploadDocumentIssueType.DocumentMoreThan5Mb);
            }

            return !this.Issues.HasIssues;
        }

        public static bool IsDocumentUploadingAvailable(Order order)
        {
            if (order.IsEmpty)
            {
                return false;
            }

            return CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider()
                       ?.isDocumentUploadingAvailable(order.CordageOrder) ?? false;
        }

        public bool UploadUpsInsureShieldClaimDocument()
        {
            var provider = CordageShippingModules.Instance.InsureShieldModule.getInsureShieldInsuranceProvider();
            // Nothing is sent without a provider or a real box; the caller gets false.
            if (provider == null || this._box.IsEmpty)
            {
                return false;
            }

            return provider.uploadClaimDocument(this._box.CordageBox, new java.io.File(this.DocumentFilePath));
        }

        public async System.Threading.Tasks.Task<bool> UploadUpsInsureShieldClaimDocumentAsync()
        {
            // The provider call runs on a thread-pool thread, so the window stays responsive.
            return await Task.Run(() => this.UploadUpsInsureShieldClaimDocument());
        }
    }
}
