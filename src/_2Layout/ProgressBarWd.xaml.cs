using System.Windows;

namespace QuateVik._2Layout
{
    public partial class ProgressBarWd : Window
    {
        /// <summary>
        /// The XAML defines TextRunning and ProgressBar by name, and this class adds no logic of its
        /// own.
        /// </summary>
        public ProgressBarWd()
        {
            InitializeComponent();
        }
    }
}
