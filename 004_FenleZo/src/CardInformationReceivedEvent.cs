/*
 * Sealed COM-visible card-information event carrying static result codes, such as SUCCESS,
 * TIMEOUT_NO_CARD_DETECTED and USE_CHIP_INSTEAD, plus two type strings; pointer ownership and
 * release live in CardInformationEventBase.
 */
using System;
using System.Runtime.InteropServices;

namespace FenleZo;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
public sealed class CardInformationReceivedEvent : CardInformationEventBase, ICardInformationReceivedEvent
{
    /// <summary>
    /// These statics are not readonly, so any code can reassign them.
    /// </summary>
    public static Int32 CARD_REMOVED;

    public static Int32 PLEASE_TRY_AGAIN;

    public static Int32 REMOVE_CARD;

    public static Int32 SUCCESS;

    public static Int32 TIMEOUT_NO_CARD_DETECTED;

    public static String TYPE_CARD_DATA;

    public static String TYPE_TOKEN_QUERY;

    public static Int32 USE_CHIP_INSTEAD;

    public static Int32 USE_MSR_INSTEAD;

    internal CardInformationReceivedEvent(CardInformationReceivedEvent windows_value) : base((CardInformationEventBase)windows_value)
    {
    }

    unsafe internal CardInformationReceivedEvent(NativeStd.NativeCardInformationReceivedEvent* psdk_value) : base(psdk_value)
    {
    }
}
