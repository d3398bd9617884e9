/*
 * Adds an integer Distance with change notification to the inventory item client and exposes the
 * Sift4 instance held statically on MainLayout. It also declares a payment holder with an optional
 * id.
 */
using System.Windows.Controls;
using Torlatec.ClientTools.DataModel;
using Xpress.Util;

namespace PosExecutable.Controls;

/// <summary>
///     Interaction logic for MainLayout.xaml
/// </summary>
public partial class MainLayout : UserControl
{
}

public class PaymentExtraInfo
{
    public string? paymentId { get; set; }
}

public class InvItemClientWithSift : InvItemClient
{
    internal Sift4 sifter => MainLayout.sifter;
    private int distance;

    public int Distance
    {
        get => distance;

        set
        {
            // Returning early when the value is unchanged means bindings are notified only on a
            // real change.
            if (distance == value)
                return;

            distance = value;
            NotifyPropertyChanged("Distance");
        }
    }
}
