/*
 * Shows an error in a window owned by Revit's main window and titled with the add-in version.
 * Callers set the static ErrorMessage and ErrorMessageDetail, and the Loaded handler copies them
 * into MessageText and DetailText.
 */
using System.Windows;
using System.Windows.Interop;
using Autodesk.Revit.UI;
using MaterialDesignThemes.Wpf;
using QuateVik.Lib.Auth;
using QuateVik.Lib.CustomMn;

namespace QuateVik.Lib.SendError
{
    public partial class ErrorWindow
    {
        /// <summary>
        /// These fields are static and shared by every ErrorWindow, so the values set last before
        /// Loaded are the ones shown.
        /// </summary>
        public static string ErrorMessage;
        public static string ErrorMessageDetail;

        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        public ErrorWindow(UIApplication uiApp)
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            Icon = sollevoConstraint.IconWindow;
            MainWindow.Title = "ERROR - VER: " + InitializeUtils.AssemVersion;
            // Revit's main window is a Win32 handle, not a WPF Window, so Owner is set through
            // WindowInteropHelper; this keeps the error above Revit.
            new WindowInteropHelper(this) { Owner = uiApp.MainWindowHandle };
        }

        /// <summary>
        /// Callers set the messages after the constructor and before Show, so they are read here.
        /// </summary>
        private void ErrorWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            MessageText.Text = ErrorMessage;
            DetailText.Text = ErrorMessageDetail;
        }
    }
}
