/*
 * Revit command that opens the DWG layer window. It checks authentication and records use, then
 * builds the view model and shows SetLayers modally over Revit's main window. Any exception is
 * shown in an ErrorWindow, and FinishApp runs on both the normal and the error path.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._1Layout;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.SendError;
using QuateVik._5WPF;

namespace QuateVik._3Setting
{
    /// <summary>
    /// Manual mode lets the windows start and commit their own Transaction objects.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class SettingDWGCmd : IExternalCommand
    {
        private readonly MNConstraint sollevoConstraint = new MNConstraint(); 
        
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;

            // Checking Authentication
            bool initial = new InitializeUtils().Authentication(uiApp);
            // A failed check ends the command before anything is recorded or shown.
            if (initial == false) return Result.Failed;
            
            string formName = "Export Layers";
            GetWebContent.StartCountQuatevik(uiApp);

            GetWebContent.CommandName = formName;
            try
            {
                PribenexSheetsTo1DwgVm vm = new PribenexSheetsTo1DwgVm(uiApp);
                SetLayers loadView = new SetLayers(vm);
                System.IntPtr mainWindowHandle = uiApp.MainWindowHandle;
                // Setting Revit's main window handle as the owner keeps the modal dialog above
                // Revit.
                new System.Windows.Interop.WindowInteropHelper(loadView)
                {
                    Owner = mainWindowHandle
                };
                loadView.ShowDialog();

                UtilitiesPaidApp.FinishApp();
                return Result.Succeeded;
            }
            catch (Exception exception)
            {
                // The full exception text goes to ReportError and is also shown as the detail,
                // while only the message is shown as the main error text.
                GetWebContent.ReportError = exception.ToString();

                ErrorWindow form = new ErrorWindow(uiApp);
                ErrorWindow.ErrorMessage = exception.Message;
                ErrorWindow.ErrorMessageDetail = GetWebContent.ReportError;
                form.Show();
                UtilitiesPaidApp.FinishApp();
                // The error path returns Cancelled rather than Failed, after FinishApp has run.
                return Result.Cancelled;
            }
        }
    }
}
