/*
 * Product card control that loads its XAML layout and swaps in a logo bundled as a resource when
 * its image fails to load.
 */
using System;
using System.Windows;

namespace PosExecutable.Controls.Base;

public partial class ProductCard
{
    public ProductCard()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Replacing the failed source with a pack URI image from the PosPlugin assembly keeps the card
    /// from showing an empty image area.
    /// </summary>
    private void Image_ImageFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
    {
        ((System.Windows.Controls.Image)sender).Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/PosPlugin;component/Resources/elvelix-torlatec-logo.png"));
    }

    private void ProductCard_OnClick(object sender, RoutedEventArgs e)
    {
    }
}
