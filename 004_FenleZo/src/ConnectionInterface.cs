/*
 * Lets managed code implement a connection that native code calls into. The ConnectionInterface
 * constructor wraps five of its own internal methods in delegates, builds a native adapter from
 * them, and keeps that adapter in an 8-byte holder. Native calls arrive in the lowercase internal
 * methods, which convert their arguments and forward to the abstract members.
 * ComConnectionInterface implements those members by raising COM events, so a COM client supplies
 * the behaviour by subscribing. Dispose releases the holder's native reference and frees the
 * holder.
 */
namespace FenleZo {
    using System;
    using System.Runtime;
    using System.Runtime.InteropServices;

    using static Module1;

    [ComVisibleAttribute(true)]
    [ComSourceInterfaces("FenleZo.IConnectionInterfaceEvents")]
    [ClassInterface(ClassInterfaceType.None)]
    public class ComConnectionInterface : ConnectionInterface, IConnectionInterface {
        public delegate void ShimConnectionCallbackDelegate(ConnectionCallback connectionCallback);
        public event ShimConnectionCallbackDelegate ShimConnectionCallback;
        protected void raise_ShimConnectionCallback(ConnectionCallback value0) {
            // The event is copied to a local first so that a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var temp = ShimConnectionCallback;
            if (temp != null) {
                temp(value0);
            }
        }
        public delegate int ShimFinishedDelegate();
        public event ShimFinishedDelegate ShimFinished;
        protected int raise_ShimFinished() {
            var temp = ShimFinished;
            if (temp != null) {
                return temp();
            }
            return default(int);
        }
        public delegate void ShimWriteDelegate(byte[] bytes);
        public event ShimWriteDelegate ShimWrite;
        protected void raise_ShimWrite(byte[] value0) {
            var temp = ShimWrite;
            if (temp != null) {
                temp(value0);
            }
        }
        public delegate int ShimConnectionIdDelegate();
        public event ShimConnectionIdDelegate ShimConnectionId;
        protected int raise_ShimConnectionId() {
            var temp = ShimConnectionId;
            if (temp != null) {
                return temp();
            }
            return default(int);
        }
        public delegate ConnectionStatus ShimCurrentStatusDelegate();
        public event ShimCurrentStatusDelegate ShimCurrentStatus;
        protected ConnectionStatus raise_ShimCurrentStatus() {
            var temp = ShimCurrentStatus;
            if (temp != null) {
                return temp();
            }
            return ConnectionStatus.UNAVAILABLE;
        }
        /// <summary>
        /// Each override reads its event the same way as the matching raise_ helper, so both paths
        /// give the same defaults.
        /// </summary>
        public override void ConnectionCallback(ConnectionCallback connectionCallback) {
            var temp = ShimConnectionCallback;
            if (temp != null) {
                temp(connectionCallback);
            }
        }
        public override int Finished() {
            var temp = ShimFinished;
            return (temp != null) ? temp() : default(int);
        }
        public override void Write(byte[] bytes) {
            var temp = ShimWrite;
            if (temp != null) {
                temp(bytes);
            }
        }
        public override int ConnectionId { get {
            var temp = ShimConnectionId;
            return (temp != null) ? temp() : default(int);
        } }
        public override ConnectionStatus CurrentStatus { get {
            var temp = ShimCurrentStatus;
            return (temp != null) ? temp() : ConnectionStatus.UNAVAILABLE;
        } }
    }
    /// <summary>
    /// Derived classes supply the five abstract members. The native side reaches them only through
    /// the delegates and the adapter set up in the constructor.
    /// </summary>
    public abstract unsafe class ConnectionInterface : IDisposable {
        internal NativeStd.DeviceInfoHandleHolder* adapter_;
        /// <summary>
        /// These delegates are kept in fields rather than locals so that they stay reachable for as
        /// long as this object lives, not just until the constructor returns.
        /// </summary>
        private ConnectionInterfaceAdapterConnectionCallbackDelegate delegate_connection_callback_;
        private ConnectionInterfaceAdapterFinishedDelegate delegate_finished_;
        private ConnectionInterfaceAdapterWriteDelegate delegate_write_;
        private ConnectionInterfaceAdapterConnectionIdDelegate delegate_connection_id_;
        private ConnectionInterfaceAdapterCurrentStatusDelegate delegate_current_status_;
        public ConnectionInterface() {
            this.delegate_connection_callback_ = new ConnectionInterfaceAdapterConnectionCallbackDelegate(this.setConnectionCallback);
            this.delegate_finished_ = new ConnectionInterfaceAdapterFinishedDelegate(this.finished);
            this.delegate_write_ = new ConnectionInterfaceAdapterWriteDelegate(this.write);
            this.delegate_connection_id_ = new ConnectionInterfaceAdapterConnectionIdDelegate(this.getConnectionId);
            this.delegate_current_status_ = new ConnectionInterfaceAdapterCurrentStatusDelegate(this.getCurrentStatus);
            {
                // Allocation is nested: first an 8-byte holder, then a 24-byte adapter built from
                // the delegates, then the holder built around the adapter. If an allocation
                // returns null, the matching pointer is set to null instead of throwing, so
                // adapter_ can end up null.
                var holderMemory = (NativeStd.DeviceInfoHandleHolder*)@new(8u);
                bool holderComplete = false;
                NativeStd.DeviceInfoHandleHolder* holder;
                try {
                    if (holderMemory != null) {
                        var adapterMemory = (ConnectionInterfaceAdapter*)@new(24u);
                        bool adapterComplete = false;
                        ConnectionInterfaceAdapter* adapter;
                        try {
                            adapter = (adapterMemory != null) ? ConstructConnectionInterfaceAdapter(adapterMemory, this.delegate_connection_callback_, this.delegate_finished_, this.delegate_write_, this.delegate_connection_id_, this.delegate_current_status_) : (ConnectionInterfaceAdapter*)null;
                            adapterComplete = true;
                        } finally {
                            // This branch is reached only if building the adapter throws. The raw
                            // 24-byte block is then freed with its allocation size.
                            if (!adapterComplete) {
                                delete((void*)adapterMemory, (uint)24u);
                            }
                        }
                        holder = ConstructAdapterHolder(holderMemory, adapter);
                    } else {
                        holder = null;
                    }
                    holderComplete = true;
                } finally {
                    // In the same way, a throw while building the holder frees the raw 8-byte
                    // block.
                    if (!holderComplete) {
                        delete((void*)holderMemory, (uint)8u);
                    }
                }
                this.adapter_ = holder;
                // Keeps this object reachable until adapter_ has been assigned, so it is not
                // collected while construction is still using it.
                GC.KeepAlive(this);
            };
        }
        internal void setConnectionCallback(NativeStd.FlagBox15* connectionCallback) {
            {
                // A native callback whose first int is 0 is passed on as null. Any other value is
                // wrapped in a new ConnectionCallback around the same pointer.
                this.ConnectionCallback((*(int*)connectionCallback == 0) ? (FenleZo.ConnectionCallback)(null) : new FenleZo.ConnectionCallback((NativeStd.FlagBox15*)connectionCallback));
                GC.KeepAlive(this);
            };
        }
        internal int finished() {
            {
                return this.Finished();
            };
        }
        internal void write(NativeStd.NativeByteBuffer* bytes) {
            {
                // ReadBytesFromRange turns the native byte range into a managed byte[] before
                // Write is called.
                this.Write(ReadBytesFromRange(bytes));
                GC.KeepAlive(this);
            };
        }
        internal int getConnectionId() {
            {
                return this.ConnectionId;
            };
        }
        internal fenlezo.ConnectionStatus getCurrentStatus() {
            // The managed status is cast to the native enum through its underlying integer, so the
            // two enums must keep matching numeric values.
            fenlezo.ConnectionStatus status = (fenlezo.ConnectionStatus)this.CurrentStatus;
            GC.KeepAlive(this);
            return status;
        }
        public abstract void ConnectionCallback(ConnectionCallback connectionCallback);
        public abstract int Finished();
        public abstract void Write(byte[] bytes);
        public abstract int ConnectionId {
            get;
        }
        public abstract ConnectionStatus CurrentStatus {
            get;
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void
        ReleaseAdapter() {
            {
                {
                    var adapter = (NativeStd.DeviceInfoHandleHolder*)this.adapter_;
                    if (adapter != null) {
                        // The native reference handle is stored as an int 4 bytes into the holder.
                        // A zero handle means there is nothing to release.
                        var handle = (uint)(*(int*)((nint)adapter + 4));
                        if (handle != 0u) {
                            ReleaseNativeReference(handle);
                        }
                        // The holder is freed with the same 8-byte size it was allocated with.
                        // adapter_ is cleared here, so a second Dispose finds nothing to free.
                        delete((void*)adapter, (uint)8u);
                        this.adapter_ = null;
                    }
                    GC.KeepAlive(this);
                };
                return;
            };
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing) {
            // The holder is released for both values of disposing.
            this.ReleaseAdapter();
        }
    }
}
