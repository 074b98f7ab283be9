/*
 * Base class for view models: OnPropertyChanged raises PropertyChanged with the given name, and
 * does nothing when no handler is subscribed.
 */
using System.ComponentModel;

namespace QuateVik.Lib.Others
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
