/*
 * Window for managing DWG export settings and their layer tables, driven by a shared view model.
 * On opening it shows either a panel to create a first setting or the export/import panel,
 * depending on whether the view model lists any settings. Handlers let the user copy settings from
 * another model and write the selected setting's layer table to a tab-separated text file. Others
 * load a layer-mapping file into that setting, create a new setting, or show the ACI colour list.
 * Export and import both act on the setting named by SelectedSL.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MaterialDesignThemes.Wpf;
using QuateVik._1Layout;
using QuateVik._5WPF;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.Others;
using MahApps.Metro.Controls;
using Window = System.Windows.Window;

namespace QuateVik._3Setting
{
    public partial class ExportLayerTxt
    {
        /// <summary>
        /// The view model is also the DataContext; SelectedSL and SettingList on it are the state
        /// the handlers share.
        /// </summary>
        private PribenexSheetsTo1DwgVm _vm;
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        public ExportLayerTxt(PribenexSheetsTo1DwgVm vm)
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            _vm = vm;
            DataContext = vm;
            Icon = sollevoConstraint.IconWindow;
            MainWindow.Title = "DWG LAYERS - VER: " + InitializeUtils.AssemVersion;
            // Only one of the two panels is visible at a time; CreateNewSt_btn swaps them once a
            // setting has been created.
            if (_vm.SettingList.Any())
            {
                NewSettingPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                NewStMsg.Text = "No export settings available. Please create a new one."
                    + "\n" + "<in-session export setup> setting is not counted!";
                // Chọn hết chữ có sẵn
                NewSettingName.SelectAll();
                ExportImportPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The user picks another .rvt file, which is opened and read for all of its DWG export
        /// settings.
        /// </summary>
        private void TransferDwgSettings(object sender, RoutedEventArgs e)
        {
            bool opendoc = new BrowseSavePath().BrowseOpenRevitFile();
            if (!opendoc) return;
            
            var otherDoc = OpenDocs.OpenDocumentFile(_vm.UiApp, BrowseSavePath.PathX,
                false, false, true, false);
            // Paths are compared as plain strings, so only the exact same path is refused.
            if (otherDoc.PathName == _vm.Doc.PathName)
            {
                System.Windows.Forms.MessageBox.Show("Unable to open same document!");
                return;
            }
            
            var settings = new FilteredElementCollector(otherDoc).OfClass(typeof(ExportDWGSettings))
                .Cast<ExportDWGSettings>().ToList();
            if (!settings.Any())
            {
                System.Windows.Forms.MessageBox.Show("No DWG settings available!", string.Empty,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // The other model is closed without saving, since it was only read.
                otherDoc.Close(false);
                return;
            }

            // One transaction covers every copy. A setting whose name is already in
            // _vm.DWGSettings has its options replaced; any other setting is created under the
            // same name.
            using (var t = new Transaction(_vm.Doc))
            {
                t.Start("Transfer DWG settings");
                foreach (var dwgSetting in settings)
                {
                    var first = _vm.DWGSettings
                        .FirstOrDefault(s => s.Name == dwgSetting.Name);
                    if (first != null)
                        first.SetDWGExportOptions(dwgSetting.GetDWGExportOptions());
                    else
                        ExportDWGSettings.Create(_vm.Doc, dwgSetting.Name, dwgSetting.GetDWGExportOptions());
                }

                t.Commit();
            }

            otherDoc.Close(false);
        }

        /// <summary>
        /// The window is closed first, and the posted command runs only after control returns to
        /// Revit.
        /// </summary>
        private void DwgExportSettings_btn(object sender, RoutedEventArgs e)
        {
            Close();
            _vm.UiDoc.Application.PostCommand (RevitCommandId.LookupPostableCommandId (PostableCommand.DWGExportSetup));
        }

        /// <summary>
        /// Writes the selected setting's layer table as a tab-separated text file headed by lines
        /// beginning with #. As a trace, a category Walls with no subcategory, layer A-WALL and
        /// colour 7 gives the row Walls, two tabs, A-WALL, a tab, then 7.
        /// </summary>
        private void ExportLayers_btn(object sender, RoutedEventArgs e)
        {
            bool savefile = new BrowseSavePath().BrowseSaveLayerFile();
            if (!savefile) return;

            var sb = new System.Text.StringBuilder();
            sb.AppendLine("# QuateVik (LanvoRo) - Revit Export Layers\t\t\t\t");
            sb.AppendLine("# Maps Categories and Subcategories to layer names and color numbers\t\t\t\t");
            sb.AppendLine("# Category <> Subcategory <> Layer name <> Color number <> Cut layer name <> Cut color number\t\t\t\t");
            sb.AppendLine("# -----------------------------------------------------\t\t\t\t");

            var exportOptions = DWGExportOptions.GetPredefinedOptions(_vm.Doc, _vm.SelectedSL);
            var layerTb = exportOptions.GetExportLayerTable();
            foreach (var layerKey in layerTb.GetKeys())
            {
                // Entries whose ColorNumber is -1 or lower are left out of the file.
                if (layerTb[layerKey].ColorNumber > -1)
                {
                    string sub = string.IsNullOrEmpty(layerKey.SubCategoryName)
                        ? "\t" : "\t" + layerKey.SubCategoryName;
                    string layer = "\t" + layerTb[layerKey].LayerName;
                    string color = "\t" + layerTb[layerKey].ColorNumber;
                    string cutA = string.Empty;
                    string cutB = string.Empty;
                    // The two cut columns are added only when a cut layer name exists, so other
                    // rows end after the colour column.
                    if (!string.IsNullOrEmpty(layerTb[layerKey].CutLayerName))
                    {
                        cutA = "\t" + layerTb[layerKey].CutLayerName;
                        cutB = "\t" + layerTb[layerKey].CutColorNumber;
                    }

                    sb.AppendLine(layerKey.CategoryName + sub + layer + color + cutA + cutB);
                }
            }

            File.WriteAllText(BrowseSavePath.ExportFileTxt, sb.ToString());
            // The written file is opened with the program the system associates with its type.
            System.Diagnostics.Process.Start(BrowseSavePath.ExportFileTxt);
        }

        /// <summary>
        /// Points the selected setting's LayerMapping at the chosen text file and stores the
        /// options back on that setting. It then closes this dialog and opens Revit's DWG export
        /// setup.
        /// </summary>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            bool opfile = new BrowseSavePath().BrowseOpenLayerFile();
            if (!opfile) return;
            
            var exportOptions = DWGExportOptions.GetPredefinedOptions(_vm.Doc, _vm.SelectedSL);
            using (var t = new Transaction(_vm.Doc))
            {
                t.Start("New LayerMapping");
                exportOptions.LayerMapping = BrowseSavePath.ExportFileTxt;
                // Re-Set Export Layer Table
                var layerTb = exportOptions.GetExportLayerTable();
                exportOptions.SetExportLayerTable(layerTb);
                // Assign DWG Settings
                var dwgSetting = ExportDWGSettings.FindByName(_vm.Doc, _vm.SelectedSL);
                dwgSetting.SetDWGExportOptions(exportOptions);
                
                t.Commit();
            }
            // Setting DialogResult closes a window shown with ShowDialog, as SetLayers shows this
            // one.
            DialogResult = true;
            _vm.UiDoc.Application.PostCommand (RevitCommandId.LookupPostableCommandId (PostableCommand.DWGExportSetup));
        }

        /// <summary>
        /// Creates a setting named by NewSettingName and makes it the selected one.
        /// </summary>
        private void CreateNewSt_btn(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var t = new Transaction(_vm.Doc))
                {
                    t.Start("New LayerMapping");
                    // If Create throws, the transaction is disposed without Commit and so rolled
                    // back, the message is shown, and the panels stay as they were.
                    var anySetting = ExportDWGSettings.Create(_vm.Doc, _vm.NewSettingName);
                    // Add Combobox item
                    _vm.SettingList.Add(anySetting.Name);
                    _vm.SelectedSL = anySetting.Name;
                    // ItemsSource is reassigned so the combo box is bound again to the list that
                    // now holds the new name.
                    SelectSetting.ItemsSource = _vm.SettingList;
                    SelectSetting.SelectedItem = _vm.SettingList.FirstOrDefault();
                    
                    t.Commit();
                }
            }
            catch(Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message);
                return;
            }

            // The panels are swapped only after a successful create, because the catch returns
            // early.
            NewSettingPanel.Visibility = Visibility.Collapsed;
            ExportImportPanel.Visibility = Visibility.Visible;
        }

        private void ColorIndex_btn(object sender, RoutedEventArgs e)
        {
            // AciColorList is shown modally with MainWindow as its owner.
            QuateVik._5WPF.AciColorList formAci = new AciColorList();
            formAci.Owner = MainWindow;
            formAci.ShowDialog();
        }
    }
}
