/*
 * Dialog that keeps the Revit UIApplication it was created with. It shows a warning image loaded
 * from the image folder and opens two hyperlinks' targets through Process.Start. One button simply
 * closes the dialog. Another link closes it and then opens the about view through CustomCommand
 * with the stored UIApplication.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Annotations;
using Autodesk.Revit.UI;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF;

public partial class LoginDialogue : INotifyPropertyChanged
{
    /// <summary>
    /// Needed only by Hyperlink_OnClick, which passes it to CustomCommand.OpenAboutMe.
    /// </summary>
    private UIApplication _uiapp;
    private readonly MNConstraint sollevoConstraint = new();
    public LoginDialogue(UIApplication uiapp)
    {
        InitializeComponent();
        // Depth0 removes the Material Design shadow from the window.
        ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
        _uiapp = uiapp;
        Icon = sollevoConstraint.IconWindow;
        // The Uri constructor needs an absolute path here, so ImageFolder must be absolute for the
        // image to load.
        WarningIcon.Source = new BitmapImage(new System.Uri(Path.Combine(sollevoConstraint.ImageFolder, "general-warning-sign-96.png")));
    }

    private void HandleRequestNavigate1(object sender, RequestNavigateEventArgs e)
    {
        // The target is read from the hl01 control itself rather than from the event arguments.
        var navigateUri = hl01.NavigateUri.ToString();
        Process.Start(new ProcessStartInfo(navigateUri));
        // Marking the event handled stops any further processing of this navigation request.
        e.Handled = true;
    }

    private void HandleRequestNavigate2(object sender, RequestNavigateEventArgs e)
    {
        var navigateUri = hl02.NavigateUri.ToString();
        Process.Start(new ProcessStartInfo(navigateUri));
        e.Handled = true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
    {
        // The dialog is closed first, so it is gone before the about view opens.
        Close();
        CustomCommand.OpenAboutMe(_uiapp);
    }
}
