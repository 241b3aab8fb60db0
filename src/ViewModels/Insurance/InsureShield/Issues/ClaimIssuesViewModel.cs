/*
 * Tracks which claim fields currently have validation problems and exposes one bindable flag for
 * each field. Issues are kept as boxed enum values in a set, so each flag is a simple membership
 * test. AddIssue and CleanIssues change the set and then raise change notifications for every
 * flag, so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadyShipper.Utils.PropertyNotifiers;

namespace ReadyShipper.ViewModels.Insurance.InsureShield.Issues
{
    public class ClaimIssuesViewModel : PropertyNotifier, IIssues
    {
        /// <summary>
        /// Boxed enums compare by both type and value, so adding the same ClaimIssueType twice
        /// keeps one entry. A value from another enum type is still stored and counts toward
        /// HasIssues, but it sets none of the flags here.
        /// </summary>
        private readonly HashSet<Enum> _issues = new HashSet<Enum>();

        public bool PolicyNumber => _issues.Contains(ClaimIssueType.PolicyNumber);
        public bool LossDate => _issues.Contains(ClaimIssueType.LossDate);
        public bool Commodity => _issues.Contains(ClaimIssueType.Commodity);
        public bool MerchandiseDescription => _issues.Contains(ClaimIssueType.MerchandiseDescription);
        public bool MerchandiseAmount => _issues.Contains(ClaimIssueType.MerchandiseAmount);
        public bool Quantity => _issues.Contains(ClaimIssueType.Quantity);

        public bool HasIssues => _issues.Any();
        
        public void CleanIssues()
        {
            _issues.Clear();
            RefreshIssueProperties();
        }

        public void AddIssue(Enum issueType)
        {
            _issues.Add(issueType);
            // Notifications are raised even when the issue was already in the set.
            RefreshIssueProperties();
        }

        private void RefreshIssueProperties()
        {
            OnPropertyChanged(nameof(PolicyNumber));
            OnPropertyChanged(nameof(LossDate));
            OnPropertyChanged(nameof(Commodity));
            OnPropertyChanged(nameof(MerchandiseDescription));
            OnPropertyChanged(nameof(MerchandiseAmount));
            OnPropertyChanged(nameof(Quantity));
        }
    }
}
