/*
 * Holds a set of optional payment attributes as a read-only struct: card presence, merchant
 * presence, a CmvAuthenticationMethod, entry mode, account type, fallback code and reason, a
 * pin-bypassed flag and free-form metadata. The constructor stores its nine arguments, and the
 * properties return them unchanged. The internal op_Implicit converts a native record into this
 * struct by reading each member at a fixed offset. It creates a managed wrapper only where that
 * member's presence byte is nonzero and leaves null otherwise.
 */
namespace FenleZo
{
    using ns1 = fenlezo.HostPaymentContext;

    [System.Runtime.InteropServices.ComVisible(true)]
    public struct HostPaymentContext
    {
        public HostPaymentContext(
            Optionalbool cardPresent,
            OptionalMerchantPresent merchantPresent,
            OptionalCmvAuthenticationMethod authenticationMethod,
            OptionalPresentationMethod entryMode,
            OptionalAccountType accountType,
            OptionalFallbackCode fallbackCode,
            OptionalFallbackReason fallbackReason,
            Optionalbool pinBypassed,
            string metadata)
        {
            accountType_ = accountType;
            authenticationMethod_ = authenticationMethod;
            cardPresent_ = cardPresent;
            entryMode_ = entryMode;
            fallbackCode_ = fallbackCode;
            fallbackReason_ = fallbackReason;
            merchantPresent_ = merchantPresent;
            metadata_ = metadata;
            pinBypassed_ = pinBypassed;
        }
        public OptionalAccountType AccountType => accountType_;
        public OptionalCmvAuthenticationMethod AuthenticationMethod => authenticationMethod_;
        public Optionalbool CardPresent => cardPresent_;
        public OptionalPresentationMethod EntryMode => entryMode_;
        public OptionalFallbackCode FallbackCode => fallbackCode_;
        public OptionalFallbackReason FallbackReason => fallbackReason_;
        public OptionalMerchantPresent MerchantPresent => merchantPresent_;
        public string Metadata => metadata_;
        public Optionalbool PinBypassed => pinBypassed_;
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe HostPaymentContext op_Implicit(ns1* value)
        {
            // Metadata is an optional string in the slot at offset 56, with its presence byte 24
            // bytes in; a zero byte gives null, otherwise the same slot is read as a native string
            // by Module1.ReadUtf8String.
            var tmp_1 = (NativeStd.NativeOptionalString*)((byte*)value + 56);
            string tmp_3;
            if(0 == *((byte*)tmp_1 + 24))
                tmp_3 = null;
            else
                tmp_3 = Module1.ReadUtf8String((NativeStd.NativeString*)tmp_1);
            // The pin-bypassed optional bool sits at offset 52, with its presence byte directly
            // after the value.
            var tmp_4 = (NativeStd.NativeOptionalBool*)((byte*)value + 52);
            Optionalbool tmp_6;
            if(0 != *((byte*)tmp_4 + 1))
                tmp_6 = new Optionalbool(tmp_4);
            else
                tmp_6 = null;
            // Each enum optional from here on is a 4-byte value followed by a presence byte at
            // offset 4 of its slot; the slots start at 4, 12, 20, 28, 36 and 44, eight bytes
            // apart.
            var tmp_7 = (NativeStd.MerchantPresentStorage*)((byte*)value + 4);
            OptionalMerchantPresent tmp_9;
            if(0 != *((byte*)tmp_7 + 4))
                tmp_9 = new OptionalMerchantPresent(tmp_7);
            else
                tmp_9 = null;
            var tmp_10 = (NativeStd.CmvAuthenticationMethodStorage*)((byte*)value + 12);
            OptionalCmvAuthenticationMethod tmp_12;
            if(0 != *((byte*)tmp_10 + 4))
                tmp_12 = new OptionalCmvAuthenticationMethod(tmp_10);
            else
                tmp_12 = null;
            var tmp_13 = (NativeStd.NativeNt*)((byte*)value + 20);
            OptionalPresentationMethod tmp_15;
            if(0 != *((byte*)tmp_13 + 4))
                tmp_15 = new OptionalPresentationMethod(tmp_13);
            else
                tmp_15 = null;
            var tmp_16 = (NativeStd.AccountTypeBuffer*)((byte*)value + 28);
            OptionalAccountType tmp_18;
            if(0 != *((byte*)tmp_16 + 4))
                tmp_18 = new OptionalAccountType(tmp_16);
            else
                tmp_18 = null;
            var tmp_19 = (NativeStd.FallbackCodeStorage*)((byte*)value + 36);
            OptionalFallbackCode tmp_21;
            if(0 != *((byte*)tmp_19 + 4))
                tmp_21 = new OptionalFallbackCode(tmp_19);
            else
                tmp_21 = null;
            var tmp_22 = (NativeStd.FallbackReasonStorage*)((byte*)value + 44);
            OptionalFallbackReason tmp_24;
            if(0 != *((byte*)tmp_22 + 4))
                tmp_24 = new OptionalFallbackReason(tmp_22);
            else
                tmp_24 = null;
            // Card presence is the first member of the record, so the record pointer itself is
            // reinterpreted as the optional bool and its presence byte is at offset 1.
            Optionalbool tmp_25;
            if(0 != *((byte*)value + 1))
                tmp_25 = new Optionalbool((NativeStd.NativeOptionalBool*)value);
            else
                tmp_25 = null;
            // Arguments follow constructor order rather than read order: card present from 0,
            // merchant present 4, CmvAuthenticationMethod 12, entry mode 20, account type 28,
            // fallback code 36, fallback reason 44, pin bypassed 52 and metadata 56.
            var tmp_26 = new HostPaymentContext(tmp_25, tmp_9, tmp_12, tmp_15, tmp_18, tmp_21, tmp_24, tmp_6, tmp_3);
            return tmp_26;
        }
        /// <summary>
        /// Only the constructor assigns these fields, but the wrapper objects are references, so
        /// copies of the struct share them.
        /// </summary>
        private OptionalAccountType accountType_;
        private OptionalCmvAuthenticationMethod authenticationMethod_;
        private Optionalbool cardPresent_;
        private OptionalPresentationMethod entryMode_;
        private OptionalFallbackCode fallbackCode_;
        private OptionalFallbackReason fallbackReason_;
        private OptionalMerchantPresent merchantPresent_;
        private string metadata_;
        private Optionalbool pinBypassed_;
    }
}
