using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using MaterialDesignThemes.Wpf;
using QuateVik._1Layout;
using QuateVik._1Layout.WPF_2_Window;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik._2Layout
{
    /// <summary>
    /// Exports sheets into one DWG, a layout per sheet.
    /// </summary>
    public partial class SheetsTo1DwgMultiLayoutWd
    {
        private readonly PribenexSheetsTo1DwgVm _vm;
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        /// <summary>
        /// Set by Quick Export, which calls btnOk_Click for ViewSheets without showing the window.
        /// </summary>
        public bool QuickExportDwgBool;
        public List<ViewSheet> ViewSheets;

        public SheetsTo1DwgMultiLayoutWd(PribenexSheetsTo1DwgVm vm)
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            _vm = vm;
            // The options are restored before the bindings read them.
            vm.ReadJson();
            DataContext = vm;
            Icon = sollevoConstraint.IconWindow;
            MainWindow.Title = "SHEETS TO DWG - VER: " + InitializeUtils.AssemVersion;
        }

        private void SheetList_btn(object sender, RoutedEventArgs e)
        {
            var sheetList = new SheetListWpf(_vm) { Owner = this };
            sheetList.ShowDialog();
        }

        private void Browse_btn(object sender, RoutedEventArgs e)
        {
            _vm.BrowseSavePath();
        }

        public void btnOk_Click(object sender, RoutedEventArgs e)
        {
            SheetsTo1DwgExport.Run(this, _vm, QuickExportDwgBool, ViewSheets, false, true);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
