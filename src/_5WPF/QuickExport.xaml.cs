/*
 * Runs a quick sheet-to-DWG export inside Revit. The command shows a welcome window owned by
 * Revit's main window and checks the license. It then opens a transaction group, writes export
 * settings and shows the dialog modally. The dialog takes its sheets from the current selection
 * or, failing that, from the whole project, sorts them into a grid and lets rows be removed; its
 * two buttons close it and pass the remaining sheets to a one-layout or multi-layout export
 * window. After the dialog closes, the group is rolled back and a version check starts on its own
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using QuateVik._1Layout;
using QuateVik._2Layout;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.DataGrid;
using QuateVik.Lib.Others;
using QuateVik.Lib.SendError;
using QuateVik._3Setting;
using static QuateVik.Lib.Auth.GetWebContent;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace QuateVik._5WPF
{
    public partial class SollevoDialogue
    {
        /// <summary>
        /// Supplies the window icon and the folder the guide image is loaded from.
        /// </summary>
        private readonly MNConstraint sollevoConstraint = new MNConstraint();
        private PribenexSheetsTo1DwgVm _viewModel;
        /// <summary>
        /// Kept in step with the grid, because both export buttons pass this list on; the delete
        /// handler rebuilds it from the remaining rows.
        /// </summary>
        private List<ViewSheet> viewSheets = new List<ViewSheet>();

        public SollevoDialogue(PribenexSheetsTo1DwgVm viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            Icon = sollevoConstraint.IconWindow;
            GuideImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(System.IO.Path.Combine(sollevoConstraint.ImageFolder,"QuickExportGuide.png")));
            WaitingWd.Title = "Quick Export - Ver: " + InitializeUtils.AssemVersion;
            var workAreaWidth = SystemParameters.PrimaryScreenWidth;
            // Centres the window horizontally on the primary screen: a 1920-pixel screen and a
            // 600-pixel-wide window give Left = 960 - 300 = 660. Top is fixed at 150.
            WaitingWd.Left = (workAreaWidth / 2) - (WaitingWd.Width / 2);
            WaitingWd.Top = 150;


            _viewModel.AllViewsExtension.Clear();
            var selectedElements = _viewModel.UiDoc.Selection.GetElementIds();
            // Only printable sheets among the selected elements are kept; any other selected
            // element is dropped.
            viewSheets = selectedElements.Select(id => _viewModel.Doc.GetElement(id))
                                            .Where(el => el is ViewSheet)
                                            .Cast<ViewSheet>()
                                            .Where(s => s.CanBePrinted)
                                            .ToList();
            if (!viewSheets.Any())
            {
                // With no printable sheet selected, every ViewSheet in the project is taken,
                // without the printable filter applied to the selection.
                viewSheets = new FilteredElementCollector(_viewModel.Doc)
                                    .OfClass(typeof(ViewSheet)).Cast<ViewSheet>().ToList();


                // Sets the same panel state that ShowImage_btn sets.
                ShowImage.Visibility = Visibility.Visible;
                ShowGuide.Visibility = Visibility.Collapsed;

                // kiểm tra xem trong project có viewsheet không
                if (!viewSheets.Any())
                {
                    System.Windows.Forms.MessageBox.Show("No drawing sheets are selected!", string.Empty,
                                                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    // With no sheets in the project at all, only the export button is disabled;
                    // the dialog still opens with an empty grid.
                    ButtonGo.IsEnabled = false;
                }
            }


            // Returns three lists parallel to viewSheets, so each sheet's paper size, width and
            // height are read at that sheet's index below.
            var (paperSizeParams, widthParams, heightParams) = ViewTools.GetPaperSizeEachSheet(_viewModel.Doc, viewSheets);

            // bang list
            foreach (var viewSheet in viewSheets)
            {
                // IndexOf gives the sheet's position in viewSheets, the same index used for all
                // three parallel lists.
                var paperSize = paperSizeParams[viewSheets.IndexOf(viewSheet)];
                var width = widthParams[viewSheets.IndexOf(viewSheet)];
                var height = heightParams[viewSheets.IndexOf(viewSheet)];

                _viewModel.PaperSizeList.Add(paperSize);
                var viewExt = new ViewExtensionSheet(viewSheet, paperSize, width, height);
                
                _viewModel.AllViewsExtension.Add(viewExt);
            }

            // sap xep
            _viewModel.AllViewsExtension = new System.Collections.ObjectModel.ObservableCollection<ViewExtensionSheet>(
                                    viewModel.AllViewsExtension
                                        .OrderBy(sheet => sheet.SheetNumber.Length)  // trước hết sắp xếp theo độ dài của chuỗi
                                        .ThenBy(s => s.SheetNumber, new SemiNumericComparer())
                                        .ToList());

            // The grid binds the sorted collection that replaced the one filled above. Shorter
            // sheet numbers come first, so A2 sorts before A10, and numbers of equal length are
            // ordered by the semi-numeric comparer.
            DataGridDWG.ItemsSource = _viewModel.AllViewsExtension;
        }

        /// <summary>
        /// Export to multi layout mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToMultiple_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog closes first. The multi-layout window is then created with the shared
            // view model, and its OK handler is called directly with this dialog's sheets.
            Close();
            var win = new SheetsTo1DwgMultiLayoutWd(_viewModel);
            win.QuickExportDwgBool = true;
            win.ViewSheets = viewSheets;
            win.btnOk_Click(sender, e);
        }

        /// <summary>
        /// Export to one layout mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToOne_OnClick(object sender, RoutedEventArgs e)
        {
            // Same hand-off as ToMultiple_OnClick, but to the one-layout window.
            Close();
            var win = new PribenexSheetsTo1DwgWd(_viewModel);
            win.QuickExportDwgBool = true;  // belongs to Quick Export tool
            win.OverwriteButton = false;    // not overwrite file
            win.ViewSheets = viewSheets;
            win.btnOk_Click(sender, e);
        }

        private void ShowImage_btn(object sender, RoutedEventArgs e)
        {
            ShowGuide.Visibility = Visibility.Collapsed;
            ShowImage.Visibility = Visibility.Visible;
        }

        private void DeletePrBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // delete rows in datagrid
            ViewExtensionSheet sheetRow = ViewExtensionSheet.GetSelectedViewExt(DataGridDWG, sender, _viewModel.AllViewsExtension);

            // Removes the row found from the clicked button. The sheet list is then rebuilt in
            // grid order, and the grid is rebound.
            _viewModel.AllViewsExtension.Remove(sheetRow);
            viewSheets = _viewModel.AllViewsExtension.Select(sheet => sheet.View).ToList();
            DataGridDWG.ItemsSource = _viewModel.AllViewsExtension;
        }
    }

    [TransactionAttribute(TransactionMode.Manual)]
    public class QuickExportCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;

            var hwnd = uiApp.MainWindowHandle;
            var waitingWd = new WelcomeWpf();
            // Makes Revit's main window the owner of the WPF window, so the window stays with
            // Revit.
            new System.Windows.Interop.WindowInteropHelper(waitingWd) { Owner = hwnd };
            waitingWd.Show();
            // activation
            bool isLicenseValid = new InitializeUtils().Authentication(uiApp);
            // Without a valid license, the welcome window is closed and the command fails before
            // any transaction starts.
            if (!isLicenseValid)
            {
                waitingWd.Close();
                return Result.Failed;
            }
            // Sets the statically imported CommandName before the usage count call.
            CommandName = "QuickExport";
            GetWebContent.StartCountQuatevik(uiApp);

            try
            {
                // The group wraps whatever transactions run while the dialog is open.
                using (var trans = new TransactionGroup(doc))
                {
                    trans.Start("QuickExport");

                    // tạo một AppSetting.txt trong Local data
                    ExportDWGoption.CreateAppExportSettings(doc);

                    var viewModel = new PribenexSheetsTo1DwgVm(uiApp);
                    var win = new SollevoDialogue(viewModel);
                    new System.Windows.Interop.WindowInteropHelper(win) { Owner = hwnd };
                    waitingWd.Close();
                    // Blocks until the dialog closes. The export buttons run their export inside
                    // their own click handlers, so that work happens before this call returns.
                    win.ShowDialog();
                    // trả lại [Report Error] = [No Error ♥]
                    
                    if (string.IsNullOrEmpty(GetWebContent.ReportError))
                        GetWebContent.ReportError = "No Error ♥";
                    // RollBack undoes the group with every transaction inside it.
                    trans.RollBack();
                }
                // Disposes the document taken from the active UI document, then starts the version
                // check on a separate thread.
                doc.Dispose();
                UtilitiesPaidApp.FinishApp();

                // Cancelled is returned after a normal run as well as after an error.
                return Result.Cancelled;
            }
            catch (Exception exception)
            {
                waitingWd.Close();
                // The full exception text becomes the report. Its message and the report fill the
                // error window's static fields, and the window is then shown modelessly.
                GetWebContent.ReportError = exception.ToString();
                var form = new ErrorWindow(uiApp);
                ErrorWindow.ErrorMessage = exception.Message;
                ErrorWindow.ErrorMessageDetail = GetWebContent.ReportError;
                form.Show();
                UtilitiesPaidApp.FinishApp();

                return Result.Cancelled;
            }
        }
    }
}
