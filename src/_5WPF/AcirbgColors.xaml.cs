/*
 * Fills a combo box with the same colour list as the list view and preselects its fourth entry.
 * Each selection change is passed on through UserSelectionChanged, with this control as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF;
/// <summary>
///     Interaction logic for AcirbgColors.xaml
/// </summary>
public partial class AcirbgColors
{
    public AcirbgColors()
    {
        InitializeComponent();
        // Runs after InitializeComponent so that cboboxColors already exists when it is filled.
        Window_Loaded();
    }

    private void Window_Loaded()
    {
        var colors = new List<ColorInfo>();
        
        foreach (var item in AciColors.ACItoRGBLookup())
        {
            colors.Add(new ColorInfo(AciColors.GetColorName(item.Value, item.Key), item.Value));
        }
        
        cboboxColors.ItemsSource = colors;
        // Index 3 is the fourth entry, so the lookup must yield at least four colours or this
        // indexing throws.
        cboboxColors.SelectedItem = colors[3];
    }
    public event EventHandler UserSelectionChanged;
    private void CboboxColors_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UserSelectionChanged?.Invoke(this, e);
    }
}
