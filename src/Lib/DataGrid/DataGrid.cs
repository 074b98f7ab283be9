/*
 * Row view models for WPF data grids that list Revit views and sheets. Each wraps a Revit element,
 * builds a display name once in its constructor, and raises change notifications through
 * ViewModelBase only for IsSelected and Symbol, so only those bindings refresh after construction.
 * The sheet model also derives its paper size in millimetres and an orientation icon and code. A
 * static helper maps a button click inside a grid row back to the matching sheet model.
 */
using System;
using System.Windows.Controls;

using QuateVik.Lib.Others;

using Autodesk.Revit.DB;

namespace QuateVik.Lib.DataGrid
{

    #region ViewModelDataGrid
    public class ViewExtension : ViewModelBase
    {
        private bool _isSelected = false;
        public View View { get; set; }
        public string Name { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // The notification lets a bound selection checkbox update when IsSelected is set
                // from code.
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public ViewExtension(View v)
        {
            // AsString yields null when the view has no sheet number, which selects the shorter
            // name; for example, a view "Level 1" of type FloorPlan on sheet A101 becomes "Level 1
            // - (FloorPlan View) - (On Sheet A101)".
            var sheetNumber = v.get_Parameter(BuiltInParameter.VIEWPORT_SHEET_NUMBER).AsString();
            if (sheetNumber != null)
            {
                Name = v.Name + " - (" + v.ViewType.ToString() + " View) - (On Sheet " + sheetNumber + ")";
            }
            else
            {
                Name = v.Name + " - (" + v.ViewType.ToString() + " View)";
            }
            View = v;
            IsSelected = false;
        }
    }

    public class ViewExtensionSheet : ViewModelBase
    {
        private bool _isSelected = false;
        private string _symbol;
        public string PaperSize { get; set; } = "Unknown";
        public ViewSheet View { get; set; }
        public string Name { get; set; }
        public string SheetNumber { get; set; }
        public string Scale { get; set; }
        public double PaperWidth { get; }
        public double PaperHeight { get; }
        public Uri OrientationPath { get; set; }
        public string OrientationStt { get; } = "X";
        public string ImageDel { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
        public string Symbol
        {
            get => _symbol;
            set
            {
                _symbol = value;
                OnPropertyChanged(nameof(Symbol));
            }
        }


        /// <summary>
        /// Each row creates its own MNConstraint only to find the image folder for its icons.
        /// </summary>
        private readonly CustomMn.MNConstraint mnConstraint = new CustomMn.MNConstraint();

        public ViewExtensionSheet(ViewSheet v, string paperSize, double width, double height)
        {
            View = v;
            SheetNumber = v.SheetNumber;
            Name = v.SheetNumber + " - " + v.Name;
            IsSelected = false;
            ImageDel = System.IO.Path.Combine(mnConstraint.ImageFolder, @"remove-32.png");
            Symbol = ">";
            PaperSize = paperSize;
            // If either dimension is zero or negative, the row keeps PaperWidth and PaperHeight at
            // 0 and OrientationStt at "X", and shows the close icon.
            if (height <= 0 || width <= 0)
            {
                OrientationPath = new Uri(System.IO.Path.Combine(mnConstraint.ImageFolder, @"close-48.png"));
            }
            else
            {
                PaperHeight = CustomMn.MNUnitUtils.FeetToMm(height);
                PaperWidth = CustomMn.MNUnitUtils.FeetToMm(width);

                // Compares the raw inputs, not the converted values; equal sides count as
                // portrait, so width 1.0 and height 1.0 give "P", while width 1.38 and height 0.97
                // give "L".
                if (width > height)
                {
                    OrientationPath = new Uri(System.IO.Path.Combine(mnConstraint.ImageFolder, @"page-landscape.png"));
                    OrientationStt = "L";
                }
                else
                {
                    OrientationPath = new Uri(System.IO.Path.Combine(mnConstraint.ImageFolder, @"page-portrait.png"));
                    OrientationStt = "P";
                }
            }
           
        }

        /// <summary>
        /// Walks up from the clicked button to its DataGridRow, takes that row's position in the
        /// grid's Items and uses it as an index into prExtList. This holds only while the grid
        /// shows the items in the same order as the list.
        /// </summary>
        public static ViewExtensionSheet GetSelectedViewExt(System.Windows.Controls.DataGrid dataGrid, object sender, System.Collections.ObjectModel.ObservableCollection<ViewExtensionSheet> prExtList)
        {
            var row = DataGridExtensions.GetParent<DataGridRow>((Button)sender);
            var rowIndex = dataGrid.Items.IndexOf(row.Item);
            return prExtList[rowIndex];
        }
    }
    #endregion
}
