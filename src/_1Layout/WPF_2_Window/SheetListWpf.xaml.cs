/*
 * A sheet-picking dialog for a Revit document: each row wraps a sheet with its paper size and a
 * tick, which the user can set across all rows or only the highlighted ones. The rows can be
 * reordered by a writable text parameter, filtered by paper size and searched by name. The
 * constructor builds the sort choices and then restores the ticks saved by the last OK, and the OK
 * button writes them back before closing. Save and Load do the same through a file the user picks.
 * Ticks are stored by position in sheet-number order, so they depend on RowsInSheetOrder and the
 * saved title and row count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using MaterialDesignThemes.Wpf;
using QuateVik.Lib.CustomMn;
using QuateVik.Lib.DataGrid;
using QuateVik.Lib.Others;
using MahApps.Metro.Controls;
using Newtonsoft.Json;

namespace QuateVik._1Layout.WPF_2_Window
{
    public partial class SheetListWpf : MetroWindow
    {
        /// <summary>
        /// Saved tick state. selectedSheet holds one flag per row, in sheet-number order whatever
        /// order the grid shows, so it only lines up with the rows when docTitle and sheetCount
        /// both match.
        /// </summary>
        public class SavedTicks
        {
            public string docTitle;
            public int sheetCount;
            public List<bool> selectedSheet;
        }

        private readonly PribenexSheetsTo1DwgVm _vm;
        private readonly MNConstraint mnConstraint = new MNConstraint();
        private readonly List<string> newPrList;
        private ObservableCollection<ViewExtensionSheet> _fullViewExtension;
        private readonly ObservableCollection<ViewExtensionSheet> _allCollection;

        public SheetListWpf(PribenexSheetsTo1DwgVm viewModel)
        {
            InitializeComponent();

            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            DataContext = viewModel;
            _vm = viewModel;
            Icon = mnConstraint.IconWindow;
            SaveBtn.Source = new BitmapImage(new Uri(Path.Combine(mnConstraint.ImageFolder, "save.png")));
            LoadBtn.Source = new BitmapImage(new Uri(Path.Combine(mnConstraint.ImageFolder, "open.png")));

            // Sort choices come only from the first sheet's parameters that are writable and hold
            // a non-empty string. With no sheets, the list stays empty and only the default entry
            // is offered.
            viewModel.Parameters = new List<Parameter>();
            ParameterSet onePara = _vm.AllSheetViews.FirstOrDefault()?.Parameters;
            if (onePara != null)
                foreach (Parameter para in onePara)
                    if (!para.IsReadOnly)
                        if (!string.IsNullOrEmpty(para.AsString()))
                            viewModel.Parameters.Add(para);

            viewModel.Parameters = viewModel.Parameters.OrderBy(p => p.Definition.Name).ToList();
            newPrList = viewModel.Parameters.Select(p => p.Definition.Name).ToList();
            // The default entry is appended last, so every other entry's index in newPrList equals
            // its index in _vm.Parameters, which ReSortList relies on.
            newPrList.Add("-<Default>-");
            SortPara.ItemsSource = newPrList;
            SortPara.SelectedItem = newPrList.LastOrDefault();

            // Distinct removes repeated paper-size names before the first one is preselected.
            _vm.PaperSizeList = _vm.PaperSizeList.Distinct().ToList();
            _vm.SePaperSize = _vm.PaperSizeList.FirstOrDefault();

            // Keeps the unfiltered collection for the paper-size filter. ReSortList refills it in
            // place and filters it again, so while no filter is applied this instance follows the
            // new order.
            _allCollection = _vm.AllViewsExtension;
            // The highlighted rows, which a tick on one of them ticks together.
            DataGridDWG.SelectionChanged += (sender, e) =>
                _vm.SelectedViewsExtension = DataGridDWG.SelectedItems.Cast<ViewExtensionSheet>().ToList();
            PaperOrientation.Source = new BitmapImage(new Uri(Path.Combine(mnConstraint.ImageFolder, "page-orientation.png")));

            // Runs last, once the rows exist, because restored ticks are matched against
            // _vm.AllViewsExtension.
            ReadJson();
        }

        private void UnCheckedClick(object sender, RoutedEventArgs e)
        {
            var selectedViewsExtension = _vm.SelectedViewsExtension;
            // Select is lazy, so ToList is what actually runs the assignment on each highlighted
            // row.
            selectedViewsExtension.Select(v => v.IsSelected = false).ToList();
        }

        private void CheckedClick(object sender, RoutedEventArgs e)
        {
            var selectedViewsExtension = _vm.SelectedViewsExtension;
            selectedViewsExtension.Select(v => v.IsSelected = true).ToList();
        }

        private void Click_Click(object sender, RoutedEventArgs e)
        {
            DataGridDWG.UnselectAllCells();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            WriteJson();
            DialogResult = true;
        }

        private void SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            foreach (ViewExtensionSheet vs in _vm.AllViewsExtension) vs.IsSelected = true;
        }

        private void SelectNone_Checked(object sender, RoutedEventArgs e)
        {
            foreach (ViewExtensionSheet vs in _vm.AllViewsExtension) vs.IsSelected = false;
        }

        private void SortedChange_cmd(object sender, SelectionChangedEventArgs e)
        {
            // Acts only while the drop-down is open, so the SelectedItem set in the constructor
            // does not trigger a re-sort.
            if (!SortPara.IsDropDownOpen) return;
            var selectedViewsExtension = _vm.SelectedViewsExtension;
            // Highlighted rows are unticked before they are rebuilt in the new order.
            selectedViewsExtension.Select(v => v.IsSelected = false).ToList();

            ReSortList();

            // A parameter sort gets the "Sort" label and left-aligned values. The default sort
            // shows ">" centred.
            if ((string) SortPara.SelectedItem != newPrList.LastOrDefault())
            {
                SymbolLabelText.Text = "Sort";
                ArrangeColumnWidth(HorizontalAlignment.Left);
            }
            else
            {
                SymbolLabelText.Text = ">";
                ArrangeColumnWidth(HorizontalAlignment.Center);
            }
        }

        public void ReSortList()
        {
            Parameter parameter = null;
            // The parameter value is the main sort key. Sheets with equal values then fall back to
            // the default ordering.
            if ((string) SortPara.SelectedItem != newPrList.LastOrDefault())
            {
                parameter = _vm.Parameters[newPrList.IndexOf((string) SortPara.SelectedItem)];
                _vm.AllSheetViews = _vm.AllSheetViews.OrderBy(v => v.get_Parameter(parameter.Definition).AsString())
                    .ThenBy(sheet => sheet.SheetNumber.Length)
                    .ThenBy(s => s.SheetNumber, new SemiNumericComparer()).ToList();
            }
            else
            {
                // Sorting by length first puts "A2" (length 2) before "A10" (length 3), and
                // SemiNumericComparer orders sheet numbers of the same length.
                _vm.AllSheetViews = _vm.AllSheetViews
                    .OrderBy(sheet => sheet.SheetNumber.Length)
                    .ThenBy(s => s.SheetNumber, new SemiNumericComparer()).ToList();
            }

            // Clearing and refilling keeps the same collection instance, so anything bound to
            // _allCollection sees the new rows.
            _allCollection.Clear();

            // paperData holds parallel lists indexed like _vm.AllSheetViews. For that reason they
            // are read after the sort has been assigned.
            var paperData = ViewTools.GetPaperSizeEachSheet(_vm.Doc, _vm.AllSheetViews);
            foreach (ViewSheet viewSheet in _vm.AllSheetViews)
            {
                string paperName = paperData.paperSize[_vm.AllSheetViews.IndexOf(viewSheet)];
                double paperW = paperData.sheetWidth[_vm.AllSheetViews.IndexOf(viewSheet)];
                double paperH = paperData.sheetHeight[_vm.AllSheetViews.IndexOf(viewSheet)];
                var vs = new ViewExtensionSheet(viewSheet, paperName, paperW, paperH);
                if (parameter is not null)
                {
                    var valStr = viewSheet.get_Parameter(parameter.Definition).AsString();
                    // Sheets with no value for the chosen parameter show "<Empty>" in the symbol
                    // column.
                    if (string.IsNullOrEmpty(valStr)) valStr = "<Empty>";
                    vs.Symbol = valStr ?? string.Empty;
                }

                _allCollection.Add(vs);
            }

            // A paper-size filter stays applied to the new order.
            if (_vm.SePaperSize != "All")
            {
                _vm.AllViewsExtension = new ObservableCollection<ViewExtensionSheet>(_allCollection
                    .Where(sheet => sheet.PaperSize == _vm.SePaperSize).ToList());
                DataGridDWG.ItemsSource = _vm.AllViewsExtension;
            }
        }

        private void SearchBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            //Tìm kiếm sẽ theo cái _fullViewExtension
            _fullViewExtension = _vm.AllViewsExtension;
            // The search filters whatever is shown now, so it narrows a paper-size filter rather
            // than replacing it. Contains is case-sensitive.
            _fullViewExtension = new ObservableCollection<ViewExtensionSheet>(_vm.AllViewsExtension
                .Where(sc => sc.Name.Contains(SearchBox.Text)).ToList());

            // A cleared search shows the rows themselves again, which sorting refills.
            DataGridDWG.ItemsSource = string.IsNullOrEmpty(SearchBox.Text) ? _vm.AllViewsExtension : _fullViewExtension;
            // Sorting is allowed only while the search box is empty.
            if (string.IsNullOrEmpty(SearchBox.Text)) CustomSort.IsEnabled = true;
            else CustomSort.IsEnabled = false;
            ArrangeColumnWidth(HorizontalAlignment.Left);
        }

        private void ArrangeColumnWidth(HorizontalAlignment alignment)
        {
            try
            {
                var width = new List<double>();
                for (var i = 0; i < _vm.AllViewsExtension.Count; i++)
                {
                    // Reads the "SymbolChild" text block in column 0 of each row. Rows that do not
                    // produce one are skipped.
                    var cc = DataGridExtensions.GetCellControlTemplate(DataGridDWG, i, 0, "SymbolChild") as TextBlock;
                    if (cc is not null)
                    {
                        width.Add(cc.ActualWidth);
                        cc.HorizontalAlignment = alignment;
                    }
                }

                // The symbol column is set to fit its widest value plus 5. If no text block was
                // found, Max throws on the empty list and the catch leaves the width unchanged.
                DataGridDWG.Columns[0].Width = width.Max(d => d) + 5;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void PaperSizeCtrl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same drop-down guard as the sort box, so only a choice made by the user refilters.
            if (!PaperSizeCtrl.IsDropDownOpen) return;
            // "All" goes back to the full collection instance itself, not a copy, so later
            // re-sorts are shown directly.
            if (_vm.SePaperSize == "All") _vm.AllViewsExtension = _allCollection;
            else
                _vm.AllViewsExtension = new ObservableCollection<ViewExtensionSheet>(_allCollection
                    .Where(sheet => sheet.PaperSize == _vm.SePaperSize).ToList());

            DataGridDWG.ItemsSource = _vm.AllViewsExtension;
        }

        private void Save_Btn(object sender, RoutedEventArgs e)
        {
            try
            {
                var mv = new SavedTicks();
                mv.docTitle = _vm.Doc.Title;
                // The count is taken from the rows currently shown, so a paper-size filter changes
                // what is saved.
                mv.sheetCount = _vm.AllViewsExtension.Count;
                // Ticks are captured before the save dialog opens.
                mv.selectedSheet = RowsInSheetOrder().Select(v => v.IsSelected).ToList();

                var browse = new BrowseSavePath();
                // Nothing is written when this returns false. The chosen path is read back from
                // BrowseSavePath.SollevoPath.
                var b = browse.BrowseSaveSollevoFile(false, _vm.Doc.Title + " Sheet list");
                if (!b) return;

                var json = JsonConvert.SerializeObject(mv, Formatting.Indented);
                // The file holds the document title, the row count and one flag per row.
                File.WriteAllText(BrowseSavePath.SollevoPath, json);
            }
            catch (Exception exception)
            {
                System.Windows.Forms.MessageBox.Show(exception.Message, string.Empty, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Called from OK before the dialog closes, so the next opening can restore the ticks.
        /// Write errors are swallowed so that OK still closes the window.
        /// </summary>
        private void WriteJson()
        {
            try
            {
                var mv = new SavedTicks();
                mv.docTitle = _vm.Doc.Title;
                mv.sheetCount = _vm.AllViewsExtension.Count;
                mv.selectedSheet = RowsInSheetOrder().Select(v => v.IsSelected).ToList();
                var json = JsonConvert.SerializeObject(mv, Formatting.Indented);
                File.WriteAllText(AppFolder.SheetListMem, json);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing or unreadable memory file ends here silently and leaves every tick as it is.
        /// </summary>
        private void ReadJson()
        {
            try
            {
                var json = File.ReadAllText(AppFolder.SheetListMem);
                var mv = JsonConvert.DeserializeObject<SavedTicks>(json);

                // Unlike Load, a mismatch in title or row count skips the restore without asking.
                if (_vm.Doc.Title != mv.docTitle) return;
                if (_vm.AllViewsExtension.Count != mv.sheetCount) return;

                // Zip pairs rows with flags up to the shorter list, and ToArray forces the lazy
                // assignments to run.
                RowsInSheetOrder().Zip(mv.selectedSheet, (a, b) => a.IsSelected = b).ToArray();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The rows in sheet-number order, in which ticks are saved and restored, so that a sort or
        /// a drag does not move them onto other sheets.
        /// </summary>
        private IEnumerable<ViewExtensionSheet> RowsInSheetOrder() => _vm.AllViewsExtension
            .OrderBy(sheet => sheet.SheetNumber.Length).ThenBy(s => s.SheetNumber, new SemiNumericComparer());

        private void Load_Btn(object sender, RoutedEventArgs e)
        {
            try
            {
                var browse = new BrowseSavePath();
                // When this returns false, nothing is read.
                var b = browse.BrowseOpenSaveSollevoFile();
                if (!b) return;

                var sDataPath = BrowseSavePath.SollevoPath;
                var json = File.ReadAllText(sDataPath);
                // A file without a selectedSheet list makes Zip throw, and that error reaches the
                // message box below.
                var mv = JsonConvert.DeserializeObject<SavedTicks>(json);

                // The user may continue past either mismatch. Ticks are then applied by position
                // in sheet-number order up to the shorter length.
                if (_vm.Doc.Title != mv.docTitle)
                {
                    var res = System.Windows.Forms.MessageBox.Show("The project name is different!\n" +
                        "Loading project name: " + mv.docTitle + "\n\nContinue?", string.Empty,
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                    if (res == System.Windows.Forms.DialogResult.No) return;
                }

                // The row count is compared with the rows shown, so an active paper-size filter
                // can cause this warning.
                if (_vm.AllViewsExtension.Count != mv.sheetCount)
                {
                    var res = System.Windows.Forms.MessageBox.Show(
                        $"The number of sheets has changed!\nSaved file: {mv.sheetCount} sheets" +
                        "\n\nContinue?", string.Empty,
                        System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                    if (res == System.Windows.Forms.DialogResult.No) return;
                }

                RowsInSheetOrder().Zip(mv.selectedSheet, (a, b) => a.IsSelected = b).ToArray();
            }
            catch (Exception exception)
            {
                // Read, parse and apply errors are reported to the user instead of closing the
                // window.
                System.Windows.Forms.MessageBox.Show(exception.Message, string.Empty, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
