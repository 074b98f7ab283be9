using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace QuateVik.Lib.Others
{
    public static class OpenDocs
    {
        /// <summary>
        /// Opens the model at filePath. Activated, it becomes the active model; else it opens in the
        /// background, for reading, and the caller closes it.
        /// </summary>
        public static Document OpenDocumentFile(UIApplication uiApp, string filePath, bool audit,
            bool detachFromCentral, bool closeAllWorksets, bool activate)
        {
            var options = new OpenOptions { Audit = audit };
            if (detachFromCentral)
                options.DetachFromCentralOption = DetachFromCentralOption.DetachAndPreserveWorksets;
            if (closeAllWorksets)
                options.SetOpenWorksetsConfiguration(new WorksetConfiguration(WorksetConfigurationOption.CloseAllWorksets));

            var modelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(filePath);
            return activate
                ? uiApp.OpenAndActivateDocument(modelPath, options, false).Document
                : uiApp.Application.OpenDocumentFile(modelPath, options);
        }
    }
}
