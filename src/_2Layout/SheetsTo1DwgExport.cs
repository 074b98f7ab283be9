using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using QuateVik._1Layout;
using QuateVik._3Setting;
using QuateVik._5WPF;
using QuateVik.Lib.CustomMn;

namespace QuateVik._2Layout
{
    /// <summary>
    /// What OK does in both export windows: each sheet is exported to a DWG of its own, and AutoCAD
    /// merges them into the target file, a layout per sheet or all sheets in one layout.
    /// </summary>
    public static class SheetsTo1DwgExport
    {
        /// <summary>
        /// The commands of the AutoCAD add-in that run the merge job in AcadAppFolder.AcadCmd.
        /// </summary>
        public const string MultiLayoutCommand = "MERGESHEETSMULTILAYOUT\n";
        public const string OneLayoutCommand = "MERGESHEETSONELAYOUT\n";

        /// <summary>
        /// The merge job for AutoCAD: the exported files in layout order, the target file, the layout
        /// mode and the options of the export window.
        /// </summary>
        public class AutoAcadCmd
        {
            public List<string> DwgFiles;
            public string TargetPath;
            public bool OneLayout;
            public bool CombineText;
            public bool ChangeColorEntity;
            public bool HiddenViewport;
            public bool RasterToOle;
            public bool DisableXref;
            public bool NoAsIndicated;
        }

        /// <summary>
        /// The sheets are viewSheets for a quick export, else the rows ticked in the sheet list or
        /// the sheets of the chosen sheet set. Without overwrite, an existing target file is kept
        /// and the export is saved beside it.
        /// </summary>
        public static void Run(Window window, PribenexSheetsTo1DwgVm vm, bool quickExport, List<ViewSheet> viewSheets,
            bool oneLayout, bool overwrite)
        {
            var setSheetIds = vm.ViewSheetSets.Where(set => set.Name == vm.SelectedSheetSet)
                .SelectMany(set => set.Views.OfType<ViewSheet>()).Select(v => v.Id).ToList();
            var rows = vm.AllViewsExtension.Where(row => quickExport
                ? viewSheets.Any(v => v.Id.Equals(row.View.Id))
                : vm.ViewSet ? setSheetIds.Contains(row.View.Id) : row.IsSelected).ToList();
            // A quick export keeps the order of its own list; otherwise the sheet list's order is
            // the layout order.
            var sheets = quickExport ? viewSheets : rows.Select(row => row.View).ToList();
            if (!sheets.Any())
            {
                System.Windows.Forms.MessageBox.Show("No sheets are selected!", string.Empty,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            while (!Path.IsPathRooted(vm.Pathx) || !Directory.Exists(Path.GetDirectoryName(vm.Pathx)))
            {
                if (!vm.BrowseSavePath()) return;
            }

            var targetPath = overwrite ? vm.Pathx : FreePath(vm.Pathx);
            vm.WriteJson();

            vm.SelectedViewsExtension = rows;
            new OptimizeExporting(vm);

            UtilitiesPaidApp.RunProgress(vm.UiDoc, "Exporting sheets...");
            var dwgFiles = ExportSheets(vm, sheets);
            UtilitiesPaidApp.StopProgress();
            WriteAcadCmd(vm, dwgFiles, targetPath, oneLayout);

            var createAcadAddin = new CreateAcadAddin();
            if (!createAcadAddin.CheckAcadAddinExist())
            {
                new WarningDialogue().ShowDialog();
                return;
            }

            new RunAutoCadBg(vm.OpenFile, targetPath, oneLayout ? OneLayoutCommand : MultiLayoutCommand, vm.RunAcadSilent);

            // Only a window shown as a dialog takes a DialogResult; Quick Export never shows it.
            if (window.IsVisible) window.DialogResult = true;
            else window.Close();
        }

        /// <summary>
        /// Exports each sheet, in list order, with the options of the export setting SelectedSL,
        /// to a DWG named by its sheet number in a fresh temporary folder. Returns the files in the
        /// same order.
        /// </summary>
        public static List<string> ExportSheets(PribenexSheetsTo1DwgVm vm, List<ViewSheet> sheets)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "QuateVik",
                Guid.NewGuid().ToString("N"))).FullName;
            var invalidChars = Path.GetInvalidFileNameChars();
            var dwgFiles = new List<string>();
            foreach (var sheet in sheets)
            {
                var dwgName = new string(sheet.SheetNumber.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
                var exportOptions = DWGExportOptions.GetPredefinedOptions(vm.Doc, vm.SelectedSL);
                new ExportDWGoption(exportOptions, vm, sheet.Id, folder, dwgName);
                dwgFiles.Add(Path.Combine(folder, dwgName + ".dwg"));
            }

            return dwgFiles;
        }

        public static void WriteAcadCmd(PribenexSheetsTo1DwgVm vm, List<string> dwgFiles, string targetPath, bool oneLayout)
        {
            var autoAcadCmd = new AutoAcadCmd
            {
                DwgFiles = dwgFiles,
                TargetPath = targetPath,
                OneLayout = oneLayout,
                CombineText = vm.CombineText,
                ChangeColorEntity = vm.ChangeColorEntity,
                HiddenViewport = vm.HiddenViewport,
                RasterToOle = vm.RasterToOle,
                DisableXref = vm.DisableXref,
                NoAsIndicated = vm.NoAsIndicated
            };
            File.WriteAllText(AcadAppFolder.AcadCmd, JsonConvert.SerializeObject(autoAcadCmd, Formatting.Indented));
        }

        /// <summary>
        /// The path itself when no file is there, else the first free "name (n)" beside it.
        /// </summary>
        private static string FreePath(string path)
        {
            var freePath = path;
            for (var n = 1; File.Exists(freePath); n++)
            {
                freePath = Path.Combine(Path.GetDirectoryName(path),
                    Path.GetFileNameWithoutExtension(path) + " (" + n + ")" + Path.GetExtension(path));
            }

            return freePath;
        }
    }
}
