// Stand-in for the ColorPicker library's PortableColorPicker (not served here): a plain control
// holding the selected colour and raising ColorChanged when it changes.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ColorPicker
{
    /// <summary>
    /// No template here, so nothing is drawn and no colour can be picked, unlike the library's
    /// control, a swatch that opens a picker.
    /// </summary>
    public class PortableColorPicker : Control
    {
        public static readonly RoutedEvent ColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(ColorChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PortableColorPicker));

        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color), typeof(PortableColorPicker),
            new PropertyMetadata(Colors.Black, (o, _) => ((PortableColorPicker)o).RaiseEvent(new RoutedEventArgs(ColorChangedEvent))));

        public event RoutedEventHandler ColorChanged
        {
            add => AddHandler(ColorChangedEvent, value);
            remove => RemoveHandler(ColorChangedEvent, value);
        }

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }
    }
}
