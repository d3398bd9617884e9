/*
 * Wraps a PrinterStatus that may be absent, keeping the enum boxed next to a presence flag, and
 * exposes it to COM. Implicit conversions create a wrapper from the enum or a nullable enum and
 * return a nullable from a wrapper. The internal op_Implicit overloads read or write the native
 * optional form: an int followed by a presence byte at offset 4, the same layout DeviceVitals
 * reads at its offset 24.
 */
namespace FenleZo
{
    using ns1 = FenleZo.IOptionalPrinterStatus;
    using ns2 = FenleZo.PrinterStatus;

    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class OptionalPrinterStatus : ns1
    {
        public static implicit operator OptionalPrinterStatus(ns2 value)
        {
            // The filled temporary is duplicated by the copy constructor, and only the duplicate
            // is handed back.
            var opt = new OptionalPrinterStatus();
            opt.set_value(value);
            var tmp = new OptionalPrinterStatus(opt);
            return tmp;
        }
        public static implicit operator OptionalPrinterStatus(System.Nullable<PrinterStatus> value)
        {
            var opt = new OptionalPrinterStatus();
            // A nullable with no value leaves the new wrapper empty rather than producing a null
            // reference.
            if(value.HasValue)
                opt.set_value(value.Value);
            var tmp = new OptionalPrinterStatus(opt);
            return tmp;
        }
        public static implicit operator System.Nullable<PrinterStatus>(OptionalPrinterStatus value)
        {
            // An empty wrapper maps to a nullable with no value, so get_value and its unboxing are
            // skipped.
            if(value.has_value())
                return value.get_value();
            System.Nullable<PrinterStatus> tmp;
            tmp = default;
            return tmp;
        }
        public OptionalPrinterStatus(OptionalPrinterStatus orig)
        {
            value_ = orig.value_;
            has_value_ = orig.has_value();
        }
        public OptionalPrinterStatus()
        {
            value_ = default;
            has_value_ = false;
        }
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool has_value()
        {
            return has_value_;
        }
        public PrinterStatus get_value()
        {
            // Precondition: has_value() is true; when no status was set, value_ is null and this
            // cast throws NullReferenceException.
            return (PrinterStatus)value_;
        }
        public void set_value(PrinterStatus value)
        {
            value_ = value;
            has_value_ = true;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe void op_Implicit(ref OptionalPrinterStatus a, NativeStd.NativeOptionalPrinterStatus* value)
        {
            a = new OptionalPrinterStatus(value);
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal static unsafe NativeStd.NativeOptionalPrinterStatus* op_Implicit(NativeStd.NativeOptionalPrinterStatus* a, OptionalPrinterStatus value)
        {
            // When present, the status is written as its int value and byte 4 becomes 1; when
            // absent, byte 4 becomes 0 and the int slot is left as it was.
            if(value.has_value())
            {
                *((int*)   a + 0) = ((int)(value.get_value()));
                *((sbyte*) a + 4) = 1;
                return a;
            }
            else
            {
                *((sbyte*) a + 4) = 0;
                return a;
            }
        }
        private System.Enum value_;
        private bool has_value_;
    }
}
