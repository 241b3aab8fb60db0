using ReadyShipper.Model.Folders;

namespace ReadyShipper.ViewModels.Dialogs.ContactsDialog
{
    /// <summary>
    /// The contacts (address book) of the organization, as ReadyCloud lists them.
    /// </summary>
    public class ContactsFolderViewModel : CompactContactFolder
    {
        public override string Title => "Contacts";
    }
}
