/*
 * Lists every public static property of the WPF Colors class in a list box, sorted by name.
 * Picking one paints the title with that color and writes out its red, green, blue and alpha
 * values.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuateVik._5WPF
{
    // ReSharper disable once PartialTypeWithSinglePart
    public partial class ColorList : Window
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public ColorList() => InitializeComponent();

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Colors exposes its named colors as static properties, so GetValue gets null as its
            // target; the query stays deferred until the list box enumerates it.
            var lstColors =
                from property in typeof(Colors).GetProperties()
                orderby property.Name
                select new ColorInfo(property.Name, (Color)property.GetValue(null, null));

            lstboxColors.ItemsSource = lstColors;
        }

        private void lstboxColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lstBox = sender as ListBox;
            // FromRgb sets alpha to 255, so the title background is opaque even for a color whose
            // own alpha is lower.
            txtblkTitle.Background = new SolidColorBrush(Color.FromRgb((lstBox.SelectedItem as ColorInfo).Color.R, (lstBox.SelectedItem as ColorInfo).Color.G, (lstBox.SelectedItem as ColorInfo).Color.B));
            var colorSelected = lstBox.SelectedItem;
            txtblkRGBNumbers.Text = ((lstBox.SelectedItem as ColorInfo).ColorName + " is Red " + (colorSelected as ColorInfo).Color.R + "     " + "Green " + (colorSelected as ColorInfo).Color.G + "     " + "Blue " + (colorSelected as ColorInfo).Color.B + "     " + "Alpha " + (colorSelected as ColorInfo).Color.A);
        }
    }
}
