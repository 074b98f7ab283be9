/*
 * Entry window for the DWG layer tools, opened by the command with a view model built for the
 * active document. It copies DWG export settings from another model while a loading window is
 * shown, and closes that model on both the success and the error path. It opens Revit's DWG export
 * setup and hands the same view model to the ExportLayerTxt window. It can also load a
 * layer-mapping file into the selected setting or show the ACI colour list.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._1Layout;
using QuateVik._5WPF;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.Others;
using MahApps.Metro.Controls;
using Window = System.Windows.Window;

namespace QuateVik._3Setting
{
    public partial class SetLayers
    {
        private PribenexSheetsTo1DwgVm _vm;
        private readonly MNConstraint sollevoConstraint = new MNConstraint();
        
        public SetLayers(PribenexSheetsTo1DwgVm vm)
        {
            InitializeComponent();
            MaterialDesignThemes.Wpf.ShadowAssist.SetShadowDepth(this,
                MaterialDesignThemes.Wpf.ShadowDepth.Depth0);
            _vm = vm;
            DataContext = vm;
            Icon = sollevoConstraint.IconWindow;
            MainWindow.Title = "DWG LAYERS - VER: " + InitializeUtils.AssemVersion;
            // The guide image is loaded from ImportLayerGuide.png in the folder given by
            // ImageFolder.
            ImportGuide.Source = new System.Windows.Media.Imaging.BitmapImage(
                new Uri(
                    Path.Combine(sollevoConstraint.ImageFolder, "ImportLayerGuide.png")));
        }

        private void TransferDwgSettings(object sender, RoutedEventArgs e)
        {
            // The loading window stays open while the file is chosen and the other model is
            // opened, and every exit path closes it.
            LoadingWpf form = new LoadingWpf();
            // It is declared outside the try so the catch can close a model that was opened before
            // the error.
            Document otherDoc = null;
            try
            {
                form.GuideText.Text= "Copy DWG settings from...";
                form.Show();
                form.Top = 100;
                
                bool opendoc = new BrowseSavePath().BrowseOpenRevitFile();
                if (!opendoc)
                {
                    form.Close();
                    return;
                }

                otherDoc = OpenDocs.OpenDocumentFile(_vm.UiApp, BrowseSavePath.PathX,
                    false, false, true, false);
                // Picking the current model is refused with an error, and no settings are copied.
                if (otherDoc.PathName == _vm.Doc.PathName)
                {
                    form.Close();
                    System.Windows.Forms.MessageBox.Show("The model cannot be transferred by itself!", 
                        string.Empty, System.Windows.Forms.MessageBoxButtons.OK, 
                        System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }

                var settings = new FilteredElementCollector(otherDoc).OfClass(typeof(ExportDWGSettings))
                    .Cast<ExportDWGSettings>().ToList();
                if (!settings.Any())
                {
                    form.Close();
                    System.Windows.Forms.MessageBox.Show(
                        @"No DWG settings are present in the .rvt file!", string.Empty,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // The other model is closed unsaved before returning, since nothing was found
                    // to copy from it.
                    otherDoc.Close(false); 
                    return;
                }

                // Settings are matched by name against _vm.DWGSettings: a match has its options
                // replaced and any other setting is created. All of this is in one transaction, so
                // an exception before Commit leaves the current model unchanged.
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

                form.Close();
                // A linked document cannot be closed through this call, so only a model opened on
                // its own is closed; the argument false closes it unsaved, as it was only read.
                if (!otherDoc.IsLinked)
                {
                    otherDoc.Close(false);
                }
            }
            catch (Exception exception)
            {
                form.Close();
                // The other model, once opened, is closed on the error path too.
                if (otherDoc != null && !otherDoc.IsLinked) otherDoc.Close(false);
                System.Windows.Forms.MessageBox.Show(exception.Message, 
                    string.Empty, System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        private void DwgExportSettings_btn(object sender, RoutedEventArgs e)
        {
            Close();
            _vm.UiDoc.Application.PostCommand (RevitCommandId.LookupPostableCommandId (PostableCommand.DWGExportSetup));
        }

        /// <summary>
        /// This window is closed first, then ExportLayerTxt is shown modally with the same view
        /// model, so the selected setting and setting list carry over.
        /// </summary>
        private void ExportLayers_btn(object sender, RoutedEventArgs e)
        {
            Close();
            ExportLayerTxt impLayerTxt = new ExportLayerTxt(_vm);
            impLayerTxt.ShowDialog();
        }

        /// <summary>
        /// Assigns the chosen file to LayerMapping inside a transaction and stores the options on
        /// the setting named SelectedSL. It then closes this dialog, because SettingDWGCmd opens it
        /// with ShowDialog, and posts Revit's DWG export setup.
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
            DialogResult = true;
            _vm.UiDoc.Application.PostCommand (RevitCommandId.LookupPostableCommandId (PostableCommand.DWGExportSetup));
        }

        private void ColorIndex_btn(object sender, RoutedEventArgs e)
        {
            // AciColorList is shown modally with MainWindow as its owner, as in ExportLayerTxt.
            QuateVik._5WPF.AciColorList formAci = new AciColorList();
            formAci.Owner = MainWindow;
            formAci.ShowDialog();
        }
    }
}
