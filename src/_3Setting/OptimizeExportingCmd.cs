/*
 * Revit command that opens the export settings window modally over Revit's main window. When the
 * window closes, the command records the chosen hatch, import and visual-style flags as the
 * feature string for usage reporting. Usage counting starts before the window opens, and FinishApp
 * runs on both the success and error paths. An exception shows an error window with the message
 * and full detail and returns Cancelled.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QuateVik._5WPF;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.SendError;

namespace QuateVik._3Setting
{
    /// <summary>
    /// Revit opens no transaction for this command; the window only reads the document and writes a
    /// settings file.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class OptimizeExportingCmd : IExternalCommand
    {
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        public Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;
            InitializeUtils.GetAppInfo(uiApp);

            string featureName = "General Options";

            GetWebContent.StartCountQuatevik(uiApp);
            GetWebContent.CommandName = featureName;

            try
            {
                var window = new OptimizeExportingWd(doc);
                var windowHandle = uiApp.MainWindowHandle;
                // Giving the WPF window Revit's main window as owner keeps the dialog above Revit.
                new System.Windows.Interop.WindowInteropHelper(window)
                    .Owner = windowHandle;
                window.ShowDialog();

                // These values are read after ShowDialog returns, so they are what the window held
                // when it closed, for example "Hatch: True|Import: False|Visual: True".
                GetWebContent.Features =
                    string.Format("Hatch: {0}|Import: {1}|Visual: {2}", window.HatchBl,
                        window.ImportedElBl, window.VsBl);

                UtilitiesPaidApp.FinishApp();
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                GetWebContent.ReportError = e.ToString();
                var err = new ErrorWindow(uiApp);
                ErrorWindow.ErrorMessage = e.Message;
                ErrorWindow.ErrorMessageDetail = GetWebContent.ReportError;
                err.Show();
                UtilitiesPaidApp.FinishApp();
                return Result.Cancelled;
            }
        }
    }
}
