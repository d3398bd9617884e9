/*
 * Card control whose constructors, with or without an argument, only build the layout defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace PosExecutable.Controls.Base;

public partial class QuickCard
{
    public QuickCard()
    {
        InitializeComponent();
    }

    public QuickCard(object obj)
    {
        InitializeComponent();
    }

    private void QuickCard_OnClick(object sender, RoutedEventArgs e)
    {
    }
}
