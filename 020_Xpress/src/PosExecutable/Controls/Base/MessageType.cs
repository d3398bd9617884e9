/*
 * Lists the kinds of message dialogs and the button sets they can offer: five general severities
 * first, then task-specific prompt kinds, then Custom.
 */
using System.ComponentModel.Design.Serialization;
using System.Reflection.Emit;
using System.Runtime.Intrinsics.Arm;
using MaterialDesignThemes.Wpf;
using WPFLocalizeExtension.Engine;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;
using Colors = System.Windows.Media.Colors;

namespace PosExecutable.Controls.Base
{
    public enum MessageType
    {
        Info,
        Confirmation,
        Success,
        Warning,
        Error,

        Email,
        Discount,
        Product,
        GiftCard,
        PriceChange,
        UseCreditNote,
        CreateCreditNote,
        Category,
        Authorization,
        CreateCreditNoKt,
        AddSerialNumber,

        Custom
    }

    /// <summary>
    /// Button sets a dialog can show; OkCancel is the default value zero.
    /// </summary>
    public enum MessageButtons
    {
        OkCancel,
        YesNo,
        Ok
    }
}
