/*
 * Specializes the on-demand table for native contacts, their row view model and their controller.
 * Subclasses still provide the current folder and the controller instance.
 */
using System.Collections.Concurrent;
using ReadyShipper.Controllers;
using ReadyShipper.Enumerators;
using ReadyShipper.Model;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Utils.PropertyNotifiers;
using ReadyShipper.Utils.UI;
using ReadyShipper.ViewModels.Dialogs.ContactsDialog;

namespace ReadyShipper.ViewModels.Tables
{
    public abstract class ContactsTableViewModel : CompactTableViewModel<NativeContact, ContactViewModel, ContactsTableController>
    {
    }
}
