/*
 * Holds a document's content in DocumentBytes, and because the window is its own DataContext, its
 * XAML can bind to that property; a new value raises PropertyChanged so the bindings refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Xpress.Controls.Base;

public partial class DocumentWindow : INotifyPropertyChanged
{
    private object documentBytes;

    public object DocumentBytes
    {
        get => documentBytes;
        set
        {
            // An equal value raises no change notification.
            if (Equals(value, documentBytes)) return;
            documentBytes = value;
            OnPropertyChanged();
        }
    }

    public DocumentWindow()
    {
        DataContext = this;
        InitializeComponent();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
