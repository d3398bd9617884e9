/*
 * Carries an encrypted byte payload together with the name of its algorithm, and wraps it in a
 * nullable holder for COM callers. The struct is filled either by its public constructor or by
 * op_Implicit, which reads a native record with a byte buffer at its start and a UTF-8 string
 * twelve bytes in. The holder class keeps the struct boxed beside a separate presence flag. Its
 * conversion operators move between the struct, Nullable of the struct and the holder, and build
 * each result through the copy constructor.
 */
using System;
using System.Runtime.InteropServices;
using NativeStd;

namespace FenleZo {
    [ ComVisibleAttribute(true)]
    public struct EncryptedData {
        public EncryptedData(byte[] data, string encAlgorithm) {
            data_ = data;
            encAlgorithm_ = encAlgorithm;
        }
        public byte[] Data {
            get { return data_; }
        }
        public string EncAlgorithm {
            get { return encAlgorithm_; }
        }
        internal static unsafe EncryptedData op_Implicit(fenlezo.EncryptedData* value) {
            EncryptedData result;
            byte[] data = new byte[0];
            {
                var value1 = (NativeByteBuffer*) (((nint)value));
                data = FenleZo.Module1.ReadBytesFromRange(value1);
            }
            string encAlgorithm = null;
            {
                var value1 = (NativeString*) (((nint)value) + 12);
                encAlgorithm = FenleZo.Module1.ReadUtf8String(value1);
            }
            result.data_ = data;
            result.encAlgorithm_ = encAlgorithm;
            return result;
        }
        private byte[] data_;
        private string encAlgorithm_;
    }

    [ ClassInterface( ClassInterfaceType.None)]
    [ ComVisibleAttribute(true)]
    public sealed partial class OptionalEncryptedData: IOptionalEncryptedData {
        public static implicit operator OptionalEncryptedData (EncryptedData value) {
            OptionalEncryptedData result = new OptionalEncryptedData ();
            result.set_value( value);
            // The caller receives a second holder built from result by the copy constructor, not
            // the instance that set_value was called on.
            return new OptionalEncryptedData(result);
        }
        public static implicit operator OptionalEncryptedData (EncryptedData? value) {
            OptionalEncryptedData result = new OptionalEncryptedData ();
            if (value.HasValue) {
                var tmp = value.Value;
                result.set_value( tmp);
            }
            return new OptionalEncryptedData(result);
        }
        /// <summary>
        /// An empty holder becomes null; otherwise get_value unboxes the stored struct.
        /// </summary>
        public static implicit operator EncryptedData? (OptionalEncryptedData value) {
            if( value.has_value()) {
                return value.get_value();
            } else {
                return null;
            }
        }
        /// <summary>
        /// Copying an empty holder yields an empty holder.
        /// </summary>
        public  OptionalEncryptedData( OptionalEncryptedData orig) {
            if( orig.has_value()) {
                var item = orig.get_value();
                // get_value unboxes a copy and this cast boxes it again, so the new holder gets
                // its own box rather than the one held by orig.
                value_ = (System.ValueType)item;
            }
            has_value_ = orig.has_value();
        }
        public  OptionalEncryptedData() {
            value_ = default;
            has_value_ = false;
        }
        [ return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool has_value() {
             return has_value_;
        }
        public FenleZo.EncryptedData get_value() {
            return (FenleZo.EncryptedData)value_;
        }
        internal static unsafe void op_Implicit( ref OptionalEncryptedData a, NativeStd.EncryptedDataStorage* value) {
            a = new OptionalEncryptedData(value);
        }
        /// <summary>
        /// Holds the boxed EncryptedData, or null while has_value_ is false. get_value casts it
        /// back, so callers check has_value first, as the operators here do.
        /// </summary>
        private System.ValueType value_;
        private bool has_value_;
    }
}
