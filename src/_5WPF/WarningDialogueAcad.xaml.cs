/*
 * Warning dialog with no shadow that shows the same warning image from the image folder. Restart
 * sets DialogResult to true and Cancel sets it to false. In WPF this closes a window opened with
 * ShowDialog and returns that value to the caller.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Annotations;
using MaterialDesignThemes.Wpf;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF
{
    public partial class WarningDialogueAcad : INotifyPropertyChanged
    {
        private readonly MNConstraint sollevoConstraint = new();
        public WarningDialogueAcad()
        {
            InitializeComponent();
            ShadowAssist.SetShadowDepth(this, ShadowDepth.Depth0);
            Icon = sollevoConstraint.IconWindow;
            WarningIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(Path.Combine(sollevoConstraint.ImageFolder, "general-warning-sign-96.png")));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Setting DialogResult throws InvalidOperationException unless the window was opened with
        /// ShowDialog.
        /// </summary>
        private void btnRestart_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
