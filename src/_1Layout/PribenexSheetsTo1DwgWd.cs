using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using QuateVik._2Layout;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik._1Layout
{
    /// <summary>
    /// Exports sheets into one DWG with all sheets in one layout. Quick Export sets its fields and
    /// calls btnOk_Click without showing it, so it has no layout of its own.
    /// </summary>
    public class PribenexSheetsTo1DwgWd : MetroWindow
    {
        private readonly PribenexSheetsTo1DwgVm _vm;
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        public bool QuickExportDwgBool;
        /// <summary>
        /// False keeps a file that is already at the target path and saves beside it.
        /// </summary>
        public bool OverwriteButton = true;
        public List<ViewSheet> ViewSheets;

        public PribenexSheetsTo1DwgWd(PribenexSheetsTo1DwgVm vm)
        {
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            _vm = vm;
            vm.ReadJson();
            DataContext = vm;
            Icon = sollevoConstraint.IconWindow;
            Title = "SHEETS TO ONE LAYOUT - VER: " + InitializeUtils.AssemVersion;
        }

        public void btnOk_Click(object sender, RoutedEventArgs e)
        {
            SheetsTo1DwgExport.Run(this, _vm, QuickExportDwgBool, ViewSheets, true, OverwriteButton);
        }
    }
}
