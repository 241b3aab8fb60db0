/*
 * Minimal folder contract exposing only a read-only title.
 */
namespace ReadyShipper.Model.Folders
{
    public interface IFolder
    {
        string Title { get; }
    }
}
