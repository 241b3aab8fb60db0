/*
 * Shows the list of export maps and handles the actions on them: delete, export to an .rsmap file,
 * reimport from a file, and start a new map. Any change to the page's SelectedMap is copied into
 * the shared ExportOrderWindow view model, which is where the wizard pages read the map they edit.
 * All navigation goes through ExportOrderWindow.Instance. Deleting and exporting need a selected
 * map. Built-in maps cannot be deleted, and they are exported by serializing a clone directly
 * rather than through the view model.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Win32;

using ReadyShipper.Commands;
using ReadyShipper.Constants;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Export;
using ReadyShipper.ViewModels.Export;
using ReadyShipper.Windows.Main;
using ReadyShipper.Windows.MapWizard;

namespace ReadyShipper.Windows.Export {
    public partial class ExportMapsPage {
        public ExportMapsPage() : base(new ExportMapsViewModel()) {
            InitializeComponent();
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        protected override void Clear() {
            // Index -1 leaves the list with no selected item.
            LvMaps.SelectedIndex = -1;
        }

        protected override void NavigateToIntroductionPage() {
            ExportOrderWindow.Instance.NavigateTo(ExportMapWizardPages.Introduction);
        }

        private void btnDeleteMapClick(object sender, RoutedEventArgs e) {
            var selectedMap = ViewModel.SelectedMap;
            if (selectedMap == null) {
                return;
            }

            // Built-in maps are refused here, before the confirmation window is ever shown.
            if (selectedMap.IsBuiltin) {
                UIDiagnostic.Error(string.Format("{0} is a built in map and cannot be deleted.", selectedMap.Name), "Delete Map");
                return;
            }

            // The confirmation window gets this page's view model as its DataContext, and the map
            // is deleted only when the window reports Result true.
            var window = new DeleteExportMapWindow {
                DataContext = ViewModel
            };

            window.ShowDialog();
            if (!window.Result) {
                return;
            }

            ViewModel.DeleteMap();
        }

        private void btnExportClick(object sender, RoutedEventArgs e) {
            ExportOrderWindow.Instance.NavigateTo(ExportMapWizardPages.ExportProcess);
        }

        private void btnExportMapClick(object sender, RoutedEventArgs e) {
            var selectedMap = ViewModel.SelectedMap;
            if (selectedMap == null) {
                return;
            }

            // The suggested name is the map name passed through CoreUtil.alphaNumeritate with
            // ".rsmap" appended. The same string is also handed to ExportMap below.
            var defaultMapName = com.nortetor.cordage.util.CoreUtil.alphaNumeritate(selectedMap.Name) + ".rsmap";

            var dlg = new SaveFileDialog {
                Title = "Export Selected Map",
                FileName = defaultMapName,
                DefaultExt = ".rsmap",
                Filter = "ReadyShipper Map Files (*.rsmap)|*.rsmap"
            };

            if (dlg.ShowDialog() != true) {
                return;
            }

            var destination = dlg.FileName;
            // If the file already exists and the user declines to replace it, nothing is written.
            if (System.IO.File.Exists(destination) && !UIDiagnostic.Ask("File {0} already exists in the selected directory. Replace it?", System.IO.Path.GetFileName(destination))) {
                return;
            }

            try {
                // A built-in map is cloned, its cordage map is serialized to a string, and the
                // UTF-8 bytes are written straight to the destination. Any other map is written by
                // ViewModel.ExportMap.
                if (selectedMap.IsBuiltin) {
                    var map = (ExportOrderMap)selectedMap.Clone();
                    var bytes = System.Text.Encoding.UTF8.GetBytes(((com.nortetor.cordage.mapwizard.RSMap)map.CordageMap).getSerialized());
                    System.IO.File.WriteAllBytes(destination, bytes);
                }
                else {
                    ViewModel.ExportMap(defaultMapName, destination);
                }
            }
            catch (Exception ex) {
                ex.Log();
                UIDiagnostic.Error("Unable to copy map to target directory: {0}", ex.Message);
                return;
            }

            UIDiagnostic.Info("Map {0} saved successfully to {1}", selectedMap.Name, destination);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Only SelectedMap changes are forwarded. The cast throws InvalidCastException if the
            // selected map is not an ExportOrderMap.
            if (e.PropertyName != nameof(ViewModel.SelectedMap)) {
                return;
            }

            ExportOrderWindow.Instance.ViewModel.SelectedMap = (ExportOrderMap)ViewModel.SelectedMap;
        }

        private void AddNewMapButton_OnClick(object sender, RoutedEventArgs e) {
            // A fresh empty map becomes the selection. If the view model raises PropertyChanged
            // for it, the handler above passes it on to the window's view model before the
            // Introduction page is shown.
            ViewModel.SelectedMap = new ExportOrderMap();
            ExportOrderWindow.Instance.NavigateTo(ExportMapWizardPages.Introduction);
        }

        private void ReimportMap_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            var dlg = new OpenFileDialog {
                Title = "Open External Map",
                DefaultExt = ".rsmap",
                Filter = "ReadyShipper Map Files (*.rsmap)|*.rsmap"
            };

            if (dlg.ShowDialog() != true) {
                return;
            }

            // ReimportMap reports failure by returning false, and only then is the error shown.
            if (!ViewModel.ReimportMap(dlg.FileName)) {
                UIDiagnostic.Error("Unable to install the specified file.");
            }
        }

        private async void BtnMapActions_OnClick(object sender, RoutedEventArgs e) {
            if (ViewModel.SelectedMap == null) {
                return;
            }

            // Finds the Grid that contains the clicked element and scrolls its BtnDeleteMap button
            // into view. The method ends without real asynchronous work.
            var grid = (sender as FrameworkElement)?.GetParentOfType<Grid>();
            if (grid == null) {
                return;
            }

            var btnDelete = grid.FindVisualChild<Button>("BtnDeleteMap");
            btnDelete?.BringIntoView();

            await Task.CompletedTask;
        }
    }
}
