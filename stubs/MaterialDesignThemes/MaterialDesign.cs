// Stand-in for the MaterialDesignThemes.Wpf library (not served here): the controls, attached
// properties and theme calls that 020_Xpress uses, as plain WPF with no Material styling.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public enum ColorZoneMode { Standard, PrimaryLight, PrimaryMid, PrimaryDark, Accent, Light, Dark }

    /// <summary>
    /// The library's ColorZone paints its background and foreground from the theme according to
    /// Mode; this stub only stores Mode and draws nothing from it.
    /// </summary>
    public class ColorZone : ContentControl
    {
        public static readonly DependencyProperty ModeProperty =
            DependencyProperty.Register(nameof(Mode), typeof(ColorZoneMode), typeof(ColorZone));
        public ColorZoneMode Mode { get => (ColorZoneMode)GetValue(ModeProperty); set => SetValue(ModeProperty, value); }
    }

    public class Card : ContentControl { }

    public enum PackIconKind { Close, AccountPlus, ChevronDown }

    /// <summary>
    /// The library's PackIcon draws the vector shape for its Kind, but here Kind is only stored and
    /// the control has no template, so nothing shows.
    /// </summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon));
        public PackIconKind Kind { get => (PackIconKind)GetValue(KindProperty); set => SetValue(KindProperty, value); }
    }

    public class Flipper : Control
    {
        public static readonly DependencyProperty FrontContentProperty =
            DependencyProperty.Register(nameof(FrontContent), typeof(object), typeof(Flipper));
        public object FrontContent { get => GetValue(FrontContentProperty); set => SetValue(FrontContentProperty, value); }
    }

    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty =
            DependencyProperty.RegisterAttached("Hint", typeof(object), typeof(HintAssist));
        public static object GetHint(DependencyObject o) => o.GetValue(HintProperty);
        public static void SetHint(DependencyObject o, object value) => o.SetValue(HintProperty, value);

        public static readonly DependencyProperty IsFloatingProperty =
            DependencyProperty.RegisterAttached("IsFloating", typeof(bool), typeof(HintAssist));
        public static bool GetIsFloating(DependencyObject o) => (bool)o.GetValue(IsFloatingProperty);
        public static void SetIsFloating(DependencyObject o, bool value) => o.SetValue(IsFloatingProperty, value);
    }

    public static class TextFieldAssist
    {
        public static readonly DependencyProperty DecorationVisibilityProperty =
            DependencyProperty.RegisterAttached("DecorationVisibility", typeof(Visibility), typeof(TextFieldAssist));
        public static Visibility GetDecorationVisibility(DependencyObject o) => (Visibility)o.GetValue(DecorationVisibilityProperty);
        public static void SetDecorationVisibility(DependencyObject o, Visibility value) => o.SetValue(DecorationVisibilityProperty, value);
    }

    public static class ButtonProgressAssist
    {
        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.RegisterAttached("IsIndeterminate", typeof(bool), typeof(ButtonProgressAssist));
        public static bool GetIsIndeterminate(DependencyObject o) => (bool)o.GetValue(IsIndeterminateProperty);
        public static void SetIsIndeterminate(DependencyObject o, bool value) => o.SetValue(IsIndeterminateProperty, value);

        public static readonly DependencyProperty IsIndicatorVisibleProperty =
            DependencyProperty.RegisterAttached("IsIndicatorVisible", typeof(bool), typeof(ButtonProgressAssist));
        public static bool GetIsIndicatorVisible(DependencyObject o) => (bool)o.GetValue(IsIndicatorVisibleProperty);
        public static void SetIsIndicatorVisible(DependencyObject o, bool value) => o.SetValue(IsIndicatorVisibleProperty, value);
    }

    public interface IBaseTheme { bool IsDark { get; } }

    public static class Theme
    {
        private sealed class Base : IBaseTheme { public bool IsDark { get; init; } }
        public static IBaseTheme Light { get; } = new Base { IsDark = false };
        public static IBaseTheme Dark { get; } = new Base { IsDark = true };
    }

    public interface ITheme { IBaseTheme BaseTheme { get; set; } }

    public static class ThemeExtensions
    {
        public static void SetBaseTheme(this ITheme theme, IBaseTheme baseTheme) => theme.BaseTheme = baseTheme;
    }

    /// <summary>Holds the application's theme; dark or light switches the window background.</summary>
    public class PaletteHelper
    {
        private sealed class AppTheme : ITheme { public IBaseTheme BaseTheme { get; set; } = Theme.Light; }
        private static readonly ITheme Current = new AppTheme();

        public ITheme GetTheme() => Current;

        /// <summary>
        /// The library's SetTheme rewrites the theme's many brush resources, while this stub keeps
        /// the base theme and sets only MaterialDesignPaper, to plain black or white.
        /// </summary>
        public void SetTheme(ITheme theme)
        {
            Current.BaseTheme = theme.BaseTheme;
            if (Application.Current != null)
                Application.Current.Resources["MaterialDesignPaper"] = theme.BaseTheme.IsDark
                    ? System.Windows.Media.Brushes.Black : System.Windows.Media.Brushes.White;
        }
    }
}
