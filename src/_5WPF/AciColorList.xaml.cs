/*
 * Builds a list of colours from the AciColors lookup and binds it to a list box. Each entry pairs
 * a name from GetColorName with the looked-up colour value. Picking an entry shows the title and
 * RGB text blocks. It paints the title with that colour and writes out its four channel values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF;

public partial class AciColorList
{
    /// <summary>
    /// Only used to supply the window icon through IconWindow.
    /// </summary>
    private readonly MNConstraint mnConstraint = new();
    public AciColorList()
    {
        InitializeComponent();
        Icon = mnConstraint.IconWindow;
    }


    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Entries keep the order in which the lookup enumerates them. Each name is built from both
        // the colour value and its key.
        var colors = new List<ColorInfo>();
        
        foreach (var item in AciColors.ACItoRGBLookup())
        {
            colors.Add(new ColorInfo(AciColors.GetColorName(item.Value, item.Key), item.Value));
        }
        lstboxColors.ItemsSource = colors;
    }

    private void lstboxColors_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var lbox = sender as ListBox;
        // Both text blocks become visible on the first selection and stay visible afterwards.
        txtblkTitle.Visibility = txtblkRGBNumbers.Visibility = Visibility.Visible;
        // Color.FromRgb takes only R, G and B and sets alpha to 255, so the title background is
        // always opaque even if the entry has lower alpha.
        txtblkTitle.Background = new SolidColorBrush(Color.FromRgb((lbox.SelectedItem as ColorInfo).Color.R, (lbox.SelectedItem as ColorInfo).Color.G, (lbox.SelectedItem as ColorInfo).Color.B));

        var selectItem = lbox.SelectedItem;
        // For pure red this yields " Red 255     Green 0     Blue 0     Alpha 255".
        txtblkRGBNumbers.Text = " Red " + (selectItem as ColorInfo).Color.R.ToString() +
                                "     Green " + (selectItem as ColorInfo).Color.G.ToString() +
                                "     Blue " + (selectItem as ColorInfo).Color.B.ToString() +
                                "     Alpha " + (selectItem as ColorInfo).Color.A.ToString();
    }
}
