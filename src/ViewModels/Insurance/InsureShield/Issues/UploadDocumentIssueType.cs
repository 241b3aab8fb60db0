/*
 * Issue kinds for a document upload: an empty path, a missing file, or a file over 5 MB.
 */
namespace ReadyShipper.ViewModels.Insurance.InsureShield.Issues
{
    public enum UploadDocumentIssueType
    {
        FilePathEmpty,
        DocumentDoesNotExist,
        DocumentMoreThan5Mb
    }
}
