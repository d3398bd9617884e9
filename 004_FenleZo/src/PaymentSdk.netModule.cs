using System;
using System.Runtime.InteropServices;
using System.Security;
using NativeStd;
using fenlezo;

namespace FenleZo
{
    /// <summary>
    /// Class wrapper for fenlezo::ScannerDataEvent
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class ScannerDataEvent : ScannerEventHandle, FenleZo.IScannerDataEvent
    {
        #region Constants
        /// <summary>
        /// constant ScannerDataEvent.SCANNER_DATA_RECEIVED
        /// </summary>
        public static String SCANNER_DATA_RECEIVED;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed ScannerDataEvent; the base class decides whether the native
        /// object is shared or copied.
        /// </summary>
        internal ScannerDataEvent(FenleZo.ScannerDataEvent windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox24 pointer; the base class takes charge of the native object from
        /// here on.
        /// </summary>
        internal ScannerDataEvent(NativeStd.FlagBox24* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::ScannerStateEvent
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class ScannerStateEvent : ScannerStateEventBase, FenleZo.IScannerStateEvent
    {
        #region Constants
        /// <summary>
        /// constant ScannerStateEvent.SCANNER_CONFIGURED
        /// </summary>
        public static String SCANNER_CONFIGURED;

        /// <summary>
        /// constant ScannerStateEvent.SCANNER_STARTED
        /// </summary>
        public static String SCANNER_STARTED;

        /// <summary>
        /// constant ScannerStateEvent.SCANNER_STOPPED
        /// </summary>
        public static String SCANNER_STOPPED;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed ScannerStateEvent; the base class decides whether the native
        /// object is shared or copied.
        /// </summary>
        internal ScannerStateEvent(FenleZo.ScannerStateEvent windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox23 pointer; ScannerStateEventBase then owns it and frees it in
        /// Dispose.
        /// </summary>
        internal ScannerStateEvent(NativeStd.FlagBox23* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a ScannerStateEvent
    /// </summary>
    unsafe public partial class ScannerStateEventBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Native object owned by this wrapper. Its first int is what Equals compares, and the int
        /// at byte offset 4 is a handle released on dispose.
        /// </summary>
        private NativeStd.FlagBox23* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox23* Target
        {
            // Returns the raw pointer without checks; it is null when no native object is held,
            // and it is null after Dispose.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Frees the native object in a fixed order: it first reads the handle out of the block,
        /// then releases that handle, then deletes the 8-byte block. Reading after Delete would
        /// touch freed memory.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox23* target = this.target_;
            if (target != null)
            {
                // The handle is the int at byte offset 4 of the 8-byte native block, reinterpreted
                // as unsigned. For example, stored bytes giving -1 yield 4294967295u.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                // Zero means no handle is attached, so only the block itself is deleted.
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // The size 8u matches the layout read above: one int at offset 0 and the handle
                // int at offset 4.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Keeps this wrapper reachable until the native calls above have returned, so a
            // finalizer cannot run while they are still in progress.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Equality requires the exact same runtime type. A ScannerStateEventBase never equals
            // a ScannerStateEvent, even when both wrap identical native data.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.ScannerStateEventBase Right_Value = (FenleZo.ScannerStateEventBase)obj;
                // Compares only the first int of each native block, not the pointers themselves.
                // Two distinct native objects with the same leading int count as equal.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                // Keeps this wrapper, and with it its native object, alive until both native reads
                // are done.
                GC.KeepAlive(this);
                return ret_val;
            }
            // Null and objects of another type are both unequal.
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Frees the native object whether or not disposing is true.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Releases the native object now, then tells the GC that no finalizer pass is needed
            // for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::Status
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class Status : StatusBase, FenleZo.IStatus
    {
        #region Constants
        /// <summary>
        /// constant Status.STATUS_ERROR
        /// </summary>
        public static String STATUS_ERROR;

        /// <summary>
        /// constant Status.STATUS_INITIALIZED
        /// </summary>
        public static String STATUS_INITIALIZED;

        /// <summary>
        /// constant Status.STATUS_SETUP_COMPLETE
        /// </summary>
        public static String STATUS_SETUP_COMPLETE;

        /// <summary>
        /// constant Status.STATUS_SUCCESS
        /// </summary>
        public static String STATUS_SUCCESS;

        /// <summary>
        /// constant Status.STATUS_TEARDOWN
        /// </summary>
        public static String STATUS_TEARDOWN;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed Status; the base class decides whether the native object is
        /// shared or copied.
        /// </summary>
        internal Status(FenleZo.Status windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox22 pointer; StatusBase then owns it and frees it in Dispose.
        /// </summary>
        internal Status(NativeStd.FlagBox22* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a Status
    /// </summary>
    unsafe public partial class StatusBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Native object owned by this wrapper. Equals compares its first int, and the int at byte
        /// offset 4 is a handle released on dispose.
        /// </summary>
        private NativeStd.FlagBox22* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox22* Target
        {
            // Returns the raw pointer unchecked; it is null once Dispose has run.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Reads the handle before the block is deleted; changing this order would read freed
        /// memory.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox22* target = this.target_;
            if (target != null)
            {
                // The handle is the int at byte offset 4, read as unsigned.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Deletes the whole 8-byte block, including the handle slot that was already read.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Prevents collection of this wrapper before the native release completes.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // The exact runtime type must match; a derived and a base instance are never equal.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.StatusBase Right_Value = (FenleZo.StatusBase)obj;
                // Equality is decided by the leading int of the native blocks, not by pointer
                // identity.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            // Null and objects of other types are unequal.
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // The native object is released on both the Dispose and the non-Dispose path.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Frees native memory first, then suppresses finalization because nothing is left to
            // free.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::StoredValueCardEvent
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class StoredValueCardEvent : StoredValueCardEventBase, FenleZo.IStoredValueCardEvent
    {
        #region Constants
        /// <summary>
        /// constant StoredValueCardEvent.STORED_VALUE_CARD_ACTIVATED
        /// </summary>
        public static String STORED_VALUE_CARD_ACTIVATED;

        /// <summary>
        /// constant StoredValueCardEvent.STORED_VALUE_CARD_BALANCE_RETRIEVED
        /// </summary>
        public static String STORED_VALUE_CARD_BALANCE_RETRIEVED;

        /// <summary>
        /// constant StoredValueCardEvent.STORED_VALUE_CARD_DEACTIVATED
        /// </summary>
        public static String STORED_VALUE_CARD_DEACTIVATED;

        /// <summary>
        /// constant StoredValueCardEvent.STORED_VALUE_CARD_RELOADED
        /// </summary>
        public static String STORED_VALUE_CARD_RELOADED;

        /// <summary>
        /// constant StoredValueCardEvent.STORED_VALUE_CARD_UNLOADED
        /// </summary>
        public static String STORED_VALUE_CARD_UNLOADED;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed StoredValueCardEvent; the base class decides whether the
        /// native object is shared or copied.
        /// </summary>
        internal StoredValueCardEvent(FenleZo.StoredValueCardEvent windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox21 pointer; StoredValueCardEventBase then owns it.
        /// </summary>
        internal StoredValueCardEvent(NativeStd.FlagBox21* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a StoredValueCardEvent
    /// </summary>
    unsafe public partial class StoredValueCardEventBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Its int at offset 0 drives Equals, and its int at offset 4 is a
        /// releasable handle.
        /// </summary>
        private NativeStd.FlagBox21* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox21* Target
        {
            // Returns the raw pointer with no validity check.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// The release order matters: read the handle, release it if it is nonzero, then delete the
        /// 8-byte block.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox21* target = this.target_;
            if (target != null)
            {
                // The handle is the int at byte offset 4, reinterpreted as uint.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // The block size 8u covers the two ints read by this class.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Keeps this wrapper reachable until native cleanup returns.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Only instances of the identical runtime type can be equal.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.StoredValueCardEventBase Right_Value = (FenleZo.StoredValueCardEventBase)obj;
                // Compares the first int of both native blocks; distinct blocks can still be
                // equal.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases the native object regardless of the disposing flag.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // After an explicit dispose, finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::TransactionEvent
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class TransactionEvent : TransactionEventBase, FenleZo.ITransactionEvent
    {
        #region Constants
        /// <summary>
        /// constant TransactionEvent.DISPLAY_RESULT
        /// </summary>
        public static String DISPLAY_RESULT;

        /// <summary>
        /// constant TransactionEvent.LOGIN_COMPLETED
        /// </summary>
        public static String LOGIN_COMPLETED;

        /// <summary>
        /// constant TransactionEvent.LOGOUT_COMPLETED
        /// </summary>
        public static String LOGOUT_COMPLETED;

        /// <summary>
        /// constant TransactionEvent.RECEIPT_PRINTED
        /// </summary>
        public static String RECEIPT_PRINTED;

        /// <summary>
        /// constant TransactionEvent.RECEIPT_REPRINTED
        /// </summary>
        public static String RECEIPT_REPRINTED;

        /// <summary>
        /// constant TransactionEvent.SAF_UPLOAD
        /// </summary>
        public static String SAF_UPLOAD;

        /// <summary>
        /// constant TransactionEvent.SESSION_KEY_UPDATED
        /// </summary>
        public static String SESSION_KEY_UPDATED;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_ENDED
        /// </summary>
        public static String TRANSACTION_ENDED;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_ERROR
        /// </summary>
        public static String TRANSACTION_ERROR;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_FAILED
        /// </summary>
        public static String TRANSACTION_FAILED;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_NOTIFICATION
        /// </summary>
        public static String TRANSACTION_NOTIFICATION;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_PAYMENT_COMPLETED
        /// </summary>
        public static String TRANSACTION_PAYMENT_COMPLETED;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_PAYMENT_REQUIRES_ONLINE_AUTHORIZATION
        /// </summary>
        public static String TRANSACTION_PAYMENT_REQUIRES_ONLINE_AUTHORIZATION;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_PAYMENT_STARTED
        /// </summary>
        public static String TRANSACTION_PAYMENT_STARTED;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_REQUEST
        /// </summary>
        public static String TRANSACTION_REQUEST;

        /// <summary>
        /// constant TransactionEvent.TRANSACTION_STARTED
        /// </summary>
        public static String TRANSACTION_STARTED;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed TransactionEvent; the base class decides whether the native
        /// object is shared or copied.
        /// </summary>
        internal TransactionEvent(FenleZo.TransactionEvent windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox20 pointer; TransactionEventBase then owns it.
        /// </summary>
        internal TransactionEvent(NativeStd.FlagBox20* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a TransactionEvent
    /// </summary>
    unsafe public partial class TransactionEventBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Offset 0 is compared by Equals, and offset 4 holds a handle.
        /// </summary>
        private NativeStd.FlagBox20* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox20* Target
        {
            // Returns the raw pointer unchecked.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Reads the handle first, releases it, and only then deletes the block that held it.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox20* target = this.target_;
            if (target != null)
            {
                // Handle taken from byte offset 4 as unsigned; a value of 0 means no handle.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Frees the 8-byte native block.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Guarantees the wrapper outlives the native cleanup calls.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type on both sides.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.TransactionEventBase Right_Value = (FenleZo.TransactionEventBase)obj;
                // Equal when the leading ints of the two native blocks match.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Native release happens for both values of disposing.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Frees native memory and suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::TransactionQuery
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class TransactionQuery : TransactionQueryBase, FenleZo.ITransactionQuery
    {
        #region Constants
        /// <summary>
        /// constant TransactionQuery.TRANSACTION_QUERY_BY_PAYMENT_CAPABILITY
        /// </summary>
        public static String TRANSACTION_QUERY_BY_PAYMENT_CAPABILITY;

        /// <summary>
        /// constant TransactionQuery.TRANSACTION_QUERY_FILTER_FIELDS_CAPABILITY
        /// </summary>
        public static String TRANSACTION_QUERY_FILTER_FIELDS_CAPABILITY;

        /// <summary>
        /// constant TransactionQuery.TRANSACTION_QUERY_PAYMENT_ID_BOUNDS_CAPABILITY
        /// </summary>
        public static String TRANSACTION_QUERY_PAYMENT_ID_BOUNDS_CAPABILITY;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed TransactionQuery; the base class decides whether the native
        /// object is shared or copied.
        /// </summary>
        internal TransactionQuery(FenleZo.TransactionQuery windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox19 pointer; TransactionQueryBase then owns it.
        /// </summary>
        internal TransactionQuery(NativeStd.FlagBox19* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a TransactionQuery
    /// </summary>
    unsafe public partial class TransactionQueryBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Its first int drives Equals, and the int at offset 4 is a handle.
        /// </summary>
        private NativeStd.FlagBox19* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox19* Target
        {
            // Returns the raw pointer without checks.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Handle read precedes release, and release precedes the Delete of the 8-byte block.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox19* target = this.target_;
            if (target != null)
            {
                // Unsigned handle taken from byte offset 4.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Deletes the native block with size 8u.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Keeps the wrapper alive through native cleanup.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Exact runtime types must match for equality.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.TransactionQueryBase Right_Value = (FenleZo.TransactionQueryBase)obj;
                // Compares the leading int of each native block.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases native state irrespective of disposing.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Explicit dispose, then finalization is suppressed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }

    /// <summary>
    /// Class wrapper for fenlezo::TransactionQueryEvent
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    unsafe public sealed class TransactionQueryEvent : TransactionQueryEventBase, FenleZo.ITransactionQueryEvent
    {
        #region Constants
        /// <summary>
        /// constant TransactionQueryEvent.EVENT_TYPE
        /// </summary>
        public static String EVENT_TYPE;
        #endregion // Constants

        #region Constructors
        /// <summary>
        /// Wraps an existing managed TransactionQueryEvent; the base class decides whether the
        /// native object is shared or copied.
        /// </summary>
        internal TransactionQueryEvent(FenleZo.TransactionQueryEvent windows_value) : base(windows_value) { }
        /// <summary>
        /// Wraps a native FlagBox18 pointer; TransactionQueryEventBase then owns it.
        /// </summary>
        internal TransactionQueryEvent(NativeStd.FlagBox18* psdk_value) : base(psdk_value) { }
        #endregion // Constructors
    }

    /// <summary>
    /// Base class owning the native object of a TransactionQueryEvent
    /// </summary>
    unsafe public partial class TransactionQueryEventBase : System.IDisposable
    {
        #region Data members
        /// <summary>
        /// Owned native object. Offset 0 is compared by Equals, and offset 4 holds a handle.
        /// </summary>
        private NativeStd.FlagBox18* target_;
        #endregion // Data members

        #region Underlying C++ object
        /// <summary>
        /// Target (the native object)
        /// </summary>
        internal NativeStd.FlagBox18* Target
        {
            // Returns the raw pointer unchecked.
            get
            {
                return this.target_;
            }
        }
        #endregion // Underlying C++ object

        #region Destructors
        /// <summary>
        /// Order is fixed: read the handle, release it, delete the block.
        /// </summary>
        private void Release_Target() // frees the native object
        {
            NativeStd.FlagBox18* target = this.target_;
            if (target != null)
            {
                // Handle at byte offset 4, read as uint; zero skips the release.
                uint handle = (uint)(*(int*)(((byte*)target) + 4));
                if (handle != 0u)
                {
                    NativeModule.ReleaseHandle(handle);
                }
                // Frees the 8-byte native block.
                NativeModule.Delete((void*)target, 8u);
                this.target_ = null;
            }
            // Wrapper stays reachable until the native calls return.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Clr Equals
        /// </summary>
        /// <param name = "obj">Object to compare this one to</param>
        /// <returns>true if obj is not null, and target is the same as this one</returns>
        public override bool Equals(object obj)
        {
            // Only the identical runtime type compares equal.
            if (obj != null && this.GetType().Equals(obj.GetType()))
            {
                FenleZo.TransactionQueryEventBase Right_Value = (FenleZo.TransactionQueryEventBase)obj;
                // Equality is the leading-int match of the native blocks.
                bool ret_val = *(int*)this.target_ == *(int*)Right_Value.target_;
                GC.KeepAlive(this);
                return ret_val;
            }
            return false;
        }

        /// <summary>
        /// Releases the native object
        /// </summary>
        /// <param name="disposing">true when called from Dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Releases native state on every Dispose path.
            Release_Target();
        }

        /// <summary>
        /// Clr Dispose
        /// </summary>
        public void Dispose()
        {
            // Frees native memory, then suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Destructors
    }
}
