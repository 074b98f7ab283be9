using Microsoft.Win32;

namespace QuateVik.Lib.Others
{
    /// <summary>
    /// File dialogs. Each returns true only when a file was picked, and then leaves its path in the
    /// field its callers read: SollevoPath for a sheet tick list, PathX for a model or an image,
    /// ExportFileTxt for a layer file. Cancelling leaves the field unchanged.
    /// </summary>
    public class BrowseSavePath
    {
        public static string SollevoPath;
        public static string PathX;
        public static string ExportFileTxt;

        private const string SollevoFilter = "Sheet list files (*.sollevo)|*.sollevo|All files (*.*)|*.*";
        private const string LayerFilter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

        public bool BrowseSaveSollevoFile(bool checkFileExists, string fileName)
        {
            var dlg = new SaveFileDialog { CheckFileExists = checkFileExists, FileName = fileName };
            return Pick(dlg, "Save Sheet List", "sollevo", SollevoFilter, ref SollevoPath);
        }

        public bool BrowseOpenSaveSollevoFile()
        {
            return Pick(new OpenFileDialog(), "Open Sheet List", "sollevo", SollevoFilter, ref SollevoPath);
        }

        public bool BrowseOpenRevitFile()
        {
            return Pick(new OpenFileDialog(), "Open Revit File", "rvt", "Revit files (*.rvt)|*.rvt", ref PathX);
        }

        public bool BrowseOpenImg(bool multiselect)
        {
            return Pick(new OpenFileDialog { Multiselect = multiselect }, "Open Image", "png",
                "Image files (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp", ref PathX);
        }

        public bool BrowseSaveLayerFile()
        {
            return Pick(new SaveFileDialog(), "Save Layers", "txt", LayerFilter, ref ExportFileTxt);
        }

        public bool BrowseOpenLayerFile()
        {
            return Pick(new OpenFileDialog(), "Open Layers", "txt", LayerFilter, ref ExportFileTxt);
        }

        private static bool Pick(FileDialog dlg, string title, string defaultExt, string filter, ref string path)
        {
            dlg.Title = title;
            dlg.DefaultExt = defaultExt;
            dlg.Filter = filter;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;

            var dialogResult = dlg.ShowDialog();
            if (dialogResult == true)
            {
                path = dlg.FileName;
                return true;
            }

            return false;
        }
    }
}
