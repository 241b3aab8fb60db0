/*
 * Clears issues and adds one identified by an enum value, so ClaimIssueType and
 * UploadDocumentIssueType values both fit.
 */
using System;

namespace ReadyShipper.ViewModels.Insurance.InsureShield.Issues
{
    public interface IIssues
    {
        void CleanIssues();               
        void AddIssue(Enum issueType);      
    }
}
