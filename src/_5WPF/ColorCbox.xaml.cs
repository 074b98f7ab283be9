/*
 * Lists the properties of Colors in a combo box, sorted by name. A selection paints one text block
 * with the opaque colour and another with the same colour at about half opacity. It also writes
 * the name and channel values.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuateVik._5WPF;
public partial class ColorCbox
{
    public ColorCbox()
    {
        InitializeComponent();
        Window_Loaded();
    }

    private void Window_Loaded()
    {
        // The Colors properties are static, so each is read with a null target. The query is
        // deferred and is only evaluated when the combo box enumerates it.
        var colors =
         from property in typeof(Colors).GetProperties().OrderBy(property => property.Name)
         select new ColorInfo(property.Name, (Color)property.GetValue(null, null));
        cboboxColors.ItemsSource = colors;
    }

    private void CboboxColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var cbox = sender as ComboBox;
        txtblkRGBNumbers.Background = new SolidColorBrush(Color.FromRgb((cbox.SelectedItem as ColorInfo).Color.R, (cbox.SelectedItem as ColorInfo).Color.G, (cbox.SelectedItem as ColorInfo).Color.B));
        // An alpha of 128 out of 255 gives roughly 50% opacity, so the description background is a
        // faded version of the colour.
        txtblkDescription.Background = new SolidColorBrush(Color.FromArgb(128, (cbox.SelectedItem as ColorInfo).Color.R, (cbox.SelectedItem as ColorInfo).Color.G, (cbox.SelectedItem as ColorInfo).Color.B));
        var selectItem = cbox.SelectedItem;
        // Selecting Red gives "Red is Red 255     Green 0     Blue 0     Alpha 255".
        txtblkRGBNumbers.Text = (cbox.SelectedItem as ColorInfo).ColorName + " is Red " + (selectItem as ColorInfo).Color.R.ToString() +
                                "     Green " + (selectItem as ColorInfo).Color.G.ToString() +
                                "     Blue " + (selectItem as ColorInfo).Color.B.ToString() +
                                "     Alpha " + (selectItem as ColorInfo).Color.A.ToString();
    }
}
