using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuateVik.Lib.Others
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// The nearest visual parent of type T, or null.
        /// </summary>
        public static T GetParent<T>(DependencyObject child) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T)) parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        /// <summary>
        /// The element with that name in the template of the cell at row and column, or null when
        /// the row has not been drawn.
        /// </summary>
        public static object GetCellControlTemplate(System.Windows.Controls.DataGrid dataGrid, int row, int column, string name)
        {
            if (!(dataGrid.ItemContainerGenerator.ContainerFromIndex(row) is DataGridRow gridRow)) return null;
            if (!(dataGrid.Columns[column].GetCellContent(gridRow) is ContentPresenter presenter)) return null;
            presenter.ApplyTemplate();
            return presenter.ContentTemplate?.FindName(name, presenter);
        }
    }
}
