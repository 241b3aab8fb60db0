/*
 * Window for entering a new order by hand and creating it. One instance is reused: it hides
 * instead of closing and resets its new order each time it is shown. Button handlers change items
 * and recipient fields through the MakeLabelViewModel held in DataContext. Order creation and rate
 * lookup run on background tasks and then update the window on the UI thread. A created order is
 * added to the main window's last imported folder, and the OrderCreated handler wired up here
 * selects it in the owner window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using com.nortetor.cordage.caching;
using com.nortetor.cordage.util;

using ReadyShipper.Commands;
using ReadyShipper.Cordage;
using ReadyShipper.Model;
using ReadyShipper.Model.Addresses;
using ReadyShipper.Model.Buffers;
using ReadyShipper.ReadyCloud;
using ReadyShipper.Utils;
using ReadyShipper.ViewModels.MakeLabel;
using ReadyShipper.Windows.Dialogs.ContactsDialog;
using ReadyShipper.Windows.Main;

namespace ReadyShipper.Windows
{
    public partial class MakeLabelWindow : BaseWindow
    {
        private static object _locker = new object();
        private static MakeLabelWindow _instance = null;

        /// <summary>
        /// Double-checked lock: the outer null test skips locking once the window exists, and the
        /// inner test stops two threads that both saw null from each creating a window.
        /// </summary>
        public static MakeLabelWindow Instance
        {
            get
            {
                if (MakeLabelWindow._instance == null)
                {
                    lock (_locker)
                    {
                        if (MakeLabelWindow._instance == null)
                        {
                            MakeLabelWindow._instance = new MakeLabelWindow();
                        }
                    }
                }

                return MakeLabelWindow._instance;
            }
        }

        /// <summary>
        /// Static command shared by every binding. The window to read the scale into comes in as
        /// the command parameter, so the command keeps no window of its own.
        /// </summary>
        private static RelayCommand<MakeLabelWindow> _scaleWeightCommand = new RelayCommand<MakeLabelWindow>(wnd => wnd.TakeScaleWeight());
        public static RelayCommand<MakeLabelWindow> ScaleWeightCommand
        {
            get
            {
                return MakeLabelWindow._scaleWeightCommand;
            }
        }

        /// <summary>
        /// Raised on the UI thread after each successful creation task, with null when
        /// OrderController.Instance.Create returned null.
        /// </summary>
        public event Action<Order> OrderCreated;

        private MakeLabelViewModel ViewModel
        {
            get
            {
                // The view model is the DataContext cast to MakeLabelViewModel and passed through
                // ValidationHelper.CheckNotNull. The constructor uses it right after
                // InitializeComponent, so the DataContext must already be in place then.
                return ValidationHelper.CheckNotNull(DataContext as MakeLabelViewModel, null, "ViewModel");
            }
        }

        public MakeLabelWindow()
        {
            this.InitializeComponent();

            // Packaging names come from the main window's view model, so MainWindow.Instance must
            // be usable when this window is first built.
            this.ViewModel.PackagingNames = MainWindow.Instance.ViewModel.PackagingNames;

            // Cancelling the close and hiding keeps the single instance alive for reuse, and that
            // includes closes started by _buttonClose_Click.
            Closing += (object o, System.ComponentModel.CancelEventArgs e) =>
            {
                Hide();
                e.Cancel = true;
            };

            IsVisibleChanged += (object o, DependencyPropertyChangedEventArgs e) =>
            {
                // NewValue is a boxed bool that is true only when the window becomes visible, so
                // each showing starts from a fresh order while hiding leaves the state alone.
                if (e.NewValue as bool? == true)
                {
                    ViewModel.ResetNewOrder();
                }
            };

            OrderCreated += MakeLabelWindow_OrderCreated;
        }

        private async void MakeLabelWindow_OrderCreated(Order order)
        {
            // This is async void because it is an event handler, and it waits for the owner window
            // to select the new order.
            await OwnerWindow.SelectOrderAsync(order);
        }

        private void _textBoxValue_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBoxHelpers.OnLostOrGotFocus(sender, e);
        }

        private void _textBoxValue_KeyDown(object sender, KeyEventArgs e)
        {
            TextBoxHelpers.OnKeyDown(sender, e);
        }

        private void _buttonRemoveItem_Click(object sender, RoutedEventArgs e)
        {
            // Uses the row of the first selected cell. IndexOf returns -1 when that item is not in
            // Items, and then nothing is removed.
            if (this._itemList.SelectedCells.Count > 0)
            {
                int itemIndex = this._itemList.Items.IndexOf(this._itemList.SelectedCells[0].Item);
                if (itemIndex >= 0)
                {
                    this.ViewModel.RemoveAt(itemIndex);
                }
            }
        }

        private void _buttonSetDefault_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModel.SetDefaultItems();
        }

        private void _buttonAddItem_Click(object sender, RoutedEventArgs e)
        {
            // Any pending cell edit is committed first so that the isEmpty check sees what was
            // typed. If the top item is still empty, no new blank row is added, so there is at
            // most one at the top.
            this._itemList.CommitEdit();
            if (this.ViewModel.Items.Count > 0 && this.ViewModel.Items.First().isEmpty())
            {
                return;
            }

            this.ViewModel.AddEmptyItemOnTop();
            // Puts the cursor in the first column of the new top row.
            DataGridUtils.SelectCellByIndex(this._itemList, 0, 0);
        }

        private void TakeScaleWeight()
        {
            // Only the first scale returned is read. With no scale, an error is logged through the
            // main window's dispatcher and the weight stays as it was.
            ScaleReadout[] readout = ScaleDumpUtil.PollScales();
            if (readout.Length == 0)
            {
                MainWindow.AddErrorLogWithDispatcher("No compatible USB scale detected. Check that your scale is on the list of ReadyShipper compatible scales, connected and on.");
            }
            else
            {
                this.ViewModel.ScaleWeight(readout[0].getWeight());
            }
        }

        private void _buttonCreateOrder_Click(object sender, RoutedEventArgs e)
        {
            // Invalid orders stop here, before the window is disabled, so there is nothing to
            // restore.
            if (!this.ViewModel.IsOrderValid())
            {
                return;
            }

            // The window stays disabled with the creating text shown until the continuation below
            // runs, which blocks a second submit while the first is still running.
            this.IsEnabled = false;
            this._textCreating.Visibility = System.Windows.Visibility.Visible;

            // The order is taken, and the view model moved on, on the UI thread before the task
            // starts, so the background work never reads the view model.
            var newCordageOrder = this.ViewModel.GetNewOrderAndGoToNext();
            Task.Factory.StartNew(() =>
            {
                // Runs off the UI thread. A null order from Create skips the notifications and the
                // server update and reaches the continuation as a null result.
                Order newOrder = OrderController.Instance.Create(newCordageOrder);

                if (newOrder == null)
                {
                    return null;
                }

                OrderBuffer.PostNewOrderNotifications(newOrder.CordageOrder);

                if (newOrder.CordageOrder.isOrderDirty())
                {
                    // Store the new order to server
                    OrderUpdater.Instance.Update(newOrder);
                }

                return newOrder;
            }).ContinueWith(p =>
            {
                // The continuation runs on the synchronization context captured at click time, so
                // it can touch controls. On failure it logs, re-enables the window and returns
                // without raising OrderCreated.
                if (p.IsFaulted)
                {
                    p.Exception.Log("Failed to create order.");
                    this.IsEnabled = true;
                    this._textCreating.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                if (p.Result != null)
                {
                    // A created order is shown by switching the owner to the last imported folder,
                    // adding the order at its top and marking the inbox folder dirty.
                    OwnerWindow.ViewModel.Selection.CurrentFolder = OwnerWindow.ViewModel.FoldersController.LastImported;
                    OwnerWindow.ViewModel.FoldersController.LastImported.AddOnTop(p.Result);
                    OwnerWindow.MarkFolderAsDirty(OwnerWindow.ViewModel.FoldersController.Inbox);
                }

                OrderCreated?.Invoke(p.Result);

                this.IsEnabled = true;
                this._textCreating.Visibility = System.Windows.Visibility.Collapsed;

            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void _buttonCreateAndClose_Click(object sender, RoutedEventArgs e)
        {
            if (!this.ViewModel.IsOrderValid())
            {
                return;
            }

            // Creation goes on in its task after the close. Because closing only hides this
            // window, the continuation can still update and re-enable it.
            this._buttonCreateOrder_Click(sender, e);
            this._buttonClose_Click(sender, e);
        }

        private void _buttonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void _shipType_DropDownOpened(object sender, EventArgs e)
        {
            // The order is built from the view model on the UI thread before the background lookup
            // starts.
            var order = this.ViewModel.GetNewOrder();

            this._shipType.IsLoadingIndicator = true;

            Task.Factory.StartNew(() =>
            {
                List<RatesService.RateTuple> rates = null;
                try
                {
                    rates = RatesService.GetRates(order);
                }
                catch (NotSupportedCachingException ex)
                {
                    Log.Debug(string.Format("Failed to get shipping rates. {0}", ex.getMessage()));
                }
                catch (Exception ex)
                {
                    ex.Log("Failed to get shipping rates.");
                }

                // Dispatcher.Invoke blocks the task until the ship types are updated on the UI
                // thread, so the continuation that clears the loading indicator runs after the
                // updates.
                this.Dispatcher.Invoke(() =>
                {
                    rates?.ForEach(rate =>
                    {
                        // Rates are matched to ship types by exact Name. A rate with no matching
                        // type is ignored, and when names repeat only the first type gets the
                        // values.
                        var type = ViewModel.ShipTypeList.Where(p => p.Name == rate.Name).FirstOrDefault();
                        if (type != null)
                        {
                            type.PutEstimatedShipCost(0, rate.Amount);
                            type.PutEstimatedDeliveryDate(0, rate.DeliveryDate);
                        }
                    });
                });
            })
            .ContinueWith(p => this._shipType.IsLoadingIndicator = false, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void QuantityColumn_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the input is tested: "7" passes, while "a" or empty text
            // is blocked by marking the event handled.
            e.Handled = String.IsNullOrEmpty(e.Text) || !Char.IsDigit(e.Text, e.Text.Length - 1);
        }

        private void _buttonContacts_Click(object sender, RoutedEventArgs e)
        {
            // The handler is attached only for the modal ShowDialog call and removed afterwards,
            // so repeated clicks do not pile up handlers on the shared dialog instance.
            ContactsDialog.Instance.AddressSelected += ContactsDialog_AddressSelected;
            ContactsDialog.Instance.ShowDialog();
            ContactsDialog.Instance.AddressSelected -= ContactsDialog_AddressSelected;
        }
        private void ContactsDialog_AddressSelected(NativeAddress address)
        {
            // Fields are copied onto the view model one by one. The name joins first and last with
            // a space, so an empty first name with last name "Smith" gives " Smith".
            this.ViewModel.Name = address.FirstName.ToString() + " " + address.LastName.ToString();
            this.ViewModel.Company = address.Company.ToString();
            this.ViewModel.Phone = address.Phone.ToString();
            this.ViewModel.Email = address.Email.ToString();
            this.ViewModel.Address = address.Address1.ToString();
            this.ViewModel.Address2 = address.AddressApt.ToString();
            this.ViewModel.City = address.City.ToString();
            this.ViewModel.State = address.State.ToString();
            this.ViewModel.PostalCode = address.Zip.ToString();
            this.ViewModel.Country = address.Country.ToString();
            this.ViewModel.IsResidential = address.Residential.AsBoolean(false);
        }
    }
}
