/*
 * Lists import maps and drives the import wizard from them. Some buttons send ImportOrderWindow to
 * another step: the introduction for new or edited maps, plus normal, auto and keyed import. Other
 * buttons act on the selected map: delete it, export it to an .rsmap file, or reimport one from
 * disk. Built-in maps are guarded: editing offers to work on a clone, and deletion is refused. A
 * PropertyChanged subscription pushes each newly selected map into the import window's view model.
 * Before that hand-off, it stamps the map with the page's duplicate-orders setting.
 */
using Microsoft.Win32;
using ReadyShipper.Enumerators;
using ReadyShipper.Model.Import;
using ReadyShipper.ViewModels.Import;
using ReadyShipper.Windows.MapWizard;
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ReadyShipper.Windows.Import
{
    /// <summary>
    /// Interaction logic for ImportMapsPage.xaml
    /// </summary>
    public partial class ImportMapsPage: MapsPage
    {
        public ImportMapsPage()
            : base(new ImportMapsViewModel())
        {
            InitializeComponent();
            // Subscribing in the constructor means every SelectedMap change, including clones and
            // new maps set below, reaches the import window.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        protected override void Clear()
        {
            // Index -1 clears the list selection.
            LvMaps.SelectedIndex = -1;
        }

        protected override void NavigateToIntroductionPage()
        {
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.Introduction);
        }

        private void btnEditMapClick(object sender, RoutedEventArgs e)
        {
            // Declining the copy returns before navigation, so a built-in map never enters the
            // editor.
            if (ViewModel.SelectedMap.IsBuiltin)
            {
                if (!UIDiagnostic.Ask(ViewModel.SelectedMap.Name + " is a built-in map and cannot be edited. Create a copy of this map?", "Edit Builtin Map")) return;
                // The clone replaces the selection, so edits apply to the copy and the built-in
                // original stays as it was.
                ViewModel.SelectedMap = ViewModel.SelectedMap.Clone();
            }
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.Introduction);
        }

        private void btnDeleteMapClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedMap.IsBuiltin)
            {
                UIDiagnostic.Error(ViewModel.SelectedMap.Name + " is a built-in map and cannot be deleted.", "Delete Map");
                return;
            }
            // Deletion runs only after the user confirms.
            if (UIDiagnostic.Ask($"Are you sure you want to delete {ViewModel.SelectedMap.Name}?", "Question"))
            {
                ViewModel.DeleteMap();
            }
        }

        private void btnImportClick(object sender, RoutedEventArgs e)
        {
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.ImportProcess);
        }

        private void btnAutoImportClick(object sender, RoutedEventArgs e)
        {
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.AutoImportPage);
        }

        private void btnKeyedImportClick(object sender, RoutedEventArgs e)
        {
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.KeyedImportProcessPage);
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        private void btnExportMapClick(object sender, RoutedEventArgs e)
        {
            // The default file name is the map name passed through alphaNumeritate plus the .rsmap
            // extension. The same name is also handed to ExportMap.
            string defaultExportFileName = com.nortetor.cordage.util.CoreUtil.alphaNumeritate(ViewModel.SelectedMap.Name) + ".rsmap";
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "Export Selected Map";
            saveFileDialog.FileName = defaultExportFileName;
            saveFileDialog.DefaultExt = ".rsmap";
            saveFileDialog.Filter = "ReadyShipper Map Files (*.rsmap)|*.rsmap";
            // ShowDialog returns a nullable bool, so comparing against true treats both false and
            // null as a cancel.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }
            string exportMapPath = saveFileDialog.FileName;
            // An existing file is overwritten only after confirmation, and declining aborts the
            // export.
            if (File.Exists(exportMapPath) && !UIDiagnostic.Ask("File {0} already exists in the selected directory. Replace it?", Path.GetFileName(exportMapPath)))
            {
                return;
            }
            // Any export failure is logged and reported, and the return ensures the success
            // message appears only after ExportMap completes.
            try
            {
                ViewModel.ExportMap(defaultExportFileName, exportMapPath);
            }
            catch (Exception ex)
            {
                ex.Log();
                UIDiagnostic.Error("Unable to copy map to target directory: {0}", ex.Message);
                return;
            }
            UIDiagnostic.Info("Map {0} saved successfully to {1}", ViewModel.SelectedMap.Name, exportMapPath);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only SelectedMap changes are forwarded, and other property changes are ignored.
            if (e.PropertyName == "SelectedMap")
            {
                // The direct cast passes a null selection through as null. That null is still
                // forwarded, clearing the import window's map.
                OrderMap importMap = (OrderMap) ViewModel.SelectedMap;
                if (importMap != null)
                {
                    // The duplicate-orders choice made on this page is copied onto the map before
                    // the hand-off.
                    importMap.AllowDuplicateOrders = ((ImportMapsViewModel)ViewModel).AllowDuplicateOrders;
                }
                ImportOrderWindow.Instance.ViewModel.SelectedMap = importMap;
            }
        }

        private void AddNewMapButton_OnClick(object sender, RoutedEventArgs e)
        {
            // A fresh empty OrderMap becomes the selection, which is then forwarded to the import
            // window before the wizard starts at the introduction.
            ViewModel.SelectedMap = new OrderMap();
            ImportOrderWindow.Instance.NavigateTo(ImportMapWizardPages.Introduction);
        }

        private void ReimportMap_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = "Open External Map";
            openFileDialog.DefaultExt = ".rsmap";
            openFileDialog.Filter = "ReadyShipper Map Files (*.rsmap)|*.rsmap";
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            // A false result from the view model is the only failure reported here.
            bool success = ViewModel.ReimportMap(openFileDialog.FileName);
            if (!success) UIDiagnostic.Error("Unable to install the specified file.");
        }

        private async void BtnMapActions_OnClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedMap == null) return;
            // The clicked element's enclosing Grid is searched for the delete button so it can be
            // scrolled into view. The method returns early when there is no selection or no Grid.
            Grid parent = (sender as FrameworkElement)?.GetParentOfType<Grid>();
            if (parent == null) return;
            Button btnDelete = parent.FindVisualChild<Button>("BtnDeleteMap");
            btnDelete?.BringIntoView();
            await Task.CompletedTask;
        }
    }
}
