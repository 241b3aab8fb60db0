/*
 * Holds the problems found with a document chosen for upload and exposes a bindable flag for each
 * of the three known kinds. Adding or clearing issues updates the set and then raises change
 * notifications for all three flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Insurance.InsureShield.Issues
{
    public class UploadDocumentIssuesViewModel : PropertyNotifier, IIssues
    {
        private readonly HashSet<Enum> _issues = new HashSet<Enum>();
        
        public bool FilePathEmpty => _issues.Contains(UploadDocumentIssueType.FilePathEmpty);
        public bool DocumentDoesNotExist => _issues.Contains(UploadDocumentIssueType.DocumentDoesNotExist);
        public bool DocumentMoreThan5Mb => _issues.Contains(UploadDocumentIssueType.DocumentMoreThan5Mb);

        public bool HasIssues => _issues.Any();

        public void CleanIssues()
        {
            _issues.Clear();
            RefreshIssueProperties();
        }

        public void AddIssue(Enum issueType)
        {
            _issues.Add(issueType);
            // This runs even for a duplicate issue, which the set ignores.
            RefreshIssueProperties();
        }

        private void RefreshIssueProperties()
        {
            OnPropertyChanged(nameof(FilePathEmpty));
            OnPropertyChanged(nameof(DocumentDoesNotExist));
            OnPropertyChanged(nameof(DocumentMoreThan5Mb));
        }
    }
}
