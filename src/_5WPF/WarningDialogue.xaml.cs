/*
 * A Metro-styled warning window that shows a text, by default a notice about an add-in that failed
 * to install. It also has a hyperlink that opens through Process.Start and a button that closes
 * the window.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Navigation;
using Annotations;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF
{
    public partial class WarningDialogue : MetroWindow, INotifyPropertyChanged
    {
        private readonly MNConstraint sollevoConstraint = new MNConstraint();

        // ReSharper disable once MemberCanBePrivate.Global
        public WarningDialogue(string warningText = "The [AutoCAD] Merge Sheets add-in could not be automatically installed (free version).\nPlease download the premium version (trial) at:")
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            Icon = sollevoConstraint.IconWindow;
            MainWarning.Text = warningText;
        }

        private void HandleRequestNavigate1(object sender, RequestNavigateEventArgs e)
        {
            // Uses hl01's own address rather than the event's URI. Marking the event handled stops
            // it from being routed any further.
            var uri = hl01.NavigateUri.ToString();
            Process.Start(new ProcessStartInfo(uri));
            e.Handled = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When no name is passed, the caller's member name is used as the property name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
