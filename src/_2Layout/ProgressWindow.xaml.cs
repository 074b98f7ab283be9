using System.Windows;

namespace QuateVik._2Layout
{
    public partial class ProgressWindow : Window
    {
        /// <summary>
        /// The XAML defines TbProgress and ProgressBar by name, and this class adds no logic of its
        /// own.
        /// </summary>
        public ProgressWindow()
        {
            InitializeComponent();
        }
    }
}
