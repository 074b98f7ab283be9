/*
 * Window that only loads its XAML and implements INotifyPropertyChanged. No property here raises
 * the event yet.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Annotations;
using QuateVik.Lib.CustomMn;

namespace QuateVik._5WPF;

public partial class LoadingWpf : INotifyPropertyChanged
{
    private readonly MNConstraint sollevoConstraint = new();
    public LoadingWpf()
    {
        InitializeComponent();
    }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// When called from a property setter with no argument, CallerMemberName fills in that
    /// property's name.
    /// </summary>
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
