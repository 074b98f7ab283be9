/*
 * Revit external command that shows a welcome window, checks authentication and records usage,
 * then opens the sheets-to-one-DWG dialog inside a transaction group. After the dialog closes, it
 * builds a usage report from the view model's choices, rolls the group back, and calls FinishApp
 * or CheckVersion depending on RunAcadSilent. On an exception it stores the exception text, shows
 * an ErrorWindow and calls FinishApp. Only failed authentication returns Failed; both other paths
 * return Cancelled.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._1Layout;
using QuateVik._3Setting;
using QuateVik._5WPF;
using QuateVik.Lib.Auth;
using QuateVik.Lib.SendError;
using System;
using System.Windows;
using System.Windows.Interop;
using Result = Autodesk.Revit.UI.Result;

namespace QuateVik._2Layout
{
    /// <summary>
    /// Manual mode is needed because the command opens its own TransactionGroup.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SheetsTo1DwgMultiLayoutCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document doc = uidoc.Document;
            IntPtr revitHd = uiapp.MainWindowHandle;

            var welcome = new WelcomeWpf();
            // Making Revit's main window the owner keeps the WPF window above Revit.
            new WindowInteropHelper(welcome)
            {
                Owner = revitHd
            };
            welcome.Show();

            bool hasAuthenticated = new InitializeUtils().Authentication(uiapp);
            if (hasAuthenticated == false)
            {
                welcome.Close();
                // The welcome window is closed first so it does not stay open after the command
                // ends.
                return Result.Failed;
            }


            //++++++++++++++++ UPDATE AT USED TIME ++++++++++
            GetWebContent.CommandName = "MultiLayoutDWG";
            GetWebContent.StartCountQuatevik(uiapp);
            //++++++++++++++++ END UPDATE AT USED TIME ++++++++++
            try
            {
                using (TransactionGroup transGroup = new TransactionGroup(doc))
                {
                    transGroup.Start("Export DWG file Multi Layout");



                    // Khởi tạo biến export settings
                    ExportDWGoption.CreateAppExportSettings(doc);

                    // Ket noi ViewModel va View
                    var pribenex_vm = new PribenexSheetsTo1DwgVm(uiapp);
                    // The view model is passed in, so its properties still hold the user's choices
                    // after ShowDialog returns.
                    var sheetsTo1DwgMultiLayoutWd = new SheetsTo1DwgMultiLayoutWd(pribenex_vm);

                    new WindowInteropHelper(sheetsTo1DwgMultiLayoutWd)
                    {
                        Owner = revitHd
                    };
                    // The welcome window closes just before the modal dialog opens.
                    welcome.Close();
                    // Blocks until the user closes the dialog; everything below reads the choices
                    // made there.
                    sheetsTo1DwgMultiLayoutWd.ShowDialog();



                    //++++++++++++++++ UPDATE AT USED TIME ++++++++++
                    if (string.IsNullOrEmpty(GetWebContent.ReportError))
                    {
                        // An empty report is replaced so a value is always sent.
                        GetWebContent.ReportError = "No Error ♥";
                    }

                    // Builds name:value pairs joined by '|', for example
                    // "SelectView:…|ExportSetting:…|FileName:…" up to "Scale:".
                    GetWebContent.Features = "SelectView:" + pribenex_vm.SelectView + "|ExportSetting:" + pribenex_vm.SelectedSL
                        + "|FileName:" + pribenex_vm.SeFileName + "|CombineText:" + pribenex_vm.CombineText
                        + "|Color:" + pribenex_vm.ChangeColorEntity + "|Viewport:" + pribenex_vm.HiddenViewport + "|Raster:" + pribenex_vm.RasterToOle
                        + "|Xref:" + pribenex_vm.DisableXref + "|Scale:" + pribenex_vm.NoAsIndicated;

                    //++++++++++++++++ END UPDATE AT USED TIME ++++++++++


                    // RollBack discards the changes made by the settings and dialog steps, so the
                    // model ends up unchanged.
                    transGroup.RollBack();

                    // RunAcadSilent is read after the dialog, so it reflects what the user chose.
                    if (!pribenex_vm.RunAcadSilent)
                    {
                        UtilitiesPaidApp.FinishApp();
                    }
                    else
                    {
                        CheckVersionCmd.CheckVersion();
                    }
                }
                // Returning Cancelled makes Revit treat the command as cancelled.
                return Result.Cancelled;
            }
            catch (Exception exception)
            {
                // Closed here as well, since the exception can come before the welcome window
                // closes above.
                welcome.Close();
                GetWebContent.ReportError = exception.ToString();
                var form = new ErrorWindow(uiapp);
                // The static messages are set after the form is built but before Show, so it has
                // them when shown.
                ErrorWindow.ErrorMessage = exception.Message;
                ErrorWindow.ErrorMessageDetail = GetWebContent.ReportError;
                form.Show();
                UtilitiesPaidApp.FinishApp();
                return Result.Cancelled;
            }
        }
    }
}
