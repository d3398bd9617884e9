/*
 * Managed classes here wrap pointers to native blocks and let native code call back into managed
 * subclasses. NativeValueBase, NativeResponseBase and NativeEventBase each own one pointer, which
 * the sealed Values, UserInputEventResponse and UserInputEvent types inherit. Two objects of these
 * types are equal when they have the same runtime type and the same first 32-bit int in their
 * blocks. Dispose releases the block: it passes the int at byte offset 4 to Module1.dbt when that
 * int is nonzero, then hands the block to Module1.delete. CommerceListener2 builds 25 delegates in
 * its constructor and passes them to Module1.drz and Module1.gwy, keeping the result in adapter_.
 * Each delegate wraps an incoming event pointer, or substitutes null, and forwards it to an
 * abstract handler that a subclass implements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace FenleZo
{
    public partial class NativeValueBase : IDisposable
    {
        /// <summary>
        /// The pointer this object owns. Equals and Target read it, and ReleaseTarget clears it;
        /// once cleared it stays null for the rest of the object's life.
        /// </summary>
        private unsafe NativeStd.AcquirerHandleHolder* target_;

        /// <summary>
        /// Equality requires a non-null argument of exactly the same runtime type, so a subclass
        /// instance never equals a base instance. When the types match, only the first int of each
        /// block is compared. Example: two different blocks whose first int is 7 are equal, and
        /// blocks holding 7 and 8 are not.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if (((obj) != null))
            {
            var type = GetType();
            var obj_type = obj.GetType();
            if (((type).Equals(obj_type)))
            {
            var that = ((NativeValueBase)(obj));
            // Reads byte offset 0 of both blocks as int. The pointer addresses themselves play no
            // part in the result.
            var result = ((((((int*)(target_)))[0]) == ((((int*)(that.target_)))[0])));
            // Keeps this object reachable until both reads through target_ have finished.
            GC.KeepAlive(this);
            return result;
            }
            }
            return false;
        }

        /// <summary>
        /// Returns the raw pointer to code in the same assembly. The field still holds it, and
        /// ReleaseTarget still releases it, so callers must not use it after Dispose, when this
        /// returns null.
        /// </summary>
        internal unsafe NativeStd.AcquirerHandleHolder* Target
        {
            get
            {
                return target_;
            }
        }

        /// <summary>
        /// A null field makes this a no-op, so repeated calls do nothing. Otherwise the second int
        /// of the block (byte offset 4) is read as unsigned and passed to Module1.dbt only when
        /// nonzero. The 8-byte block then goes to Module1.delete.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            var target = target_;
            if (((target) != null))
            {
            var inner = target;
            // Example: if bytes 4 to 7 hold 0, dbt is skipped and only delete runs. Any nonzero
            // value, including ones with the top bit set, is passed on as a uint.
            var decref_delegate_target = ((uint)((((int*)(inner))[1])));
            if (((decref_delegate_target) != (0)))
            {
            Module1.dbt(decref_delegate_target);
            }
            Module1.delete(target, 8);
            // Here the field is cleared after delete returns. Clearing it is what makes a later
            // Dispose skip the release.
            target_ = null;
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The disposing flag is ignored: the pointer is released the same way whichever path calls
        /// this.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseTarget();
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object, since the pointer has already been
            // released.
            GC.SuppressFinalize(this);
        }
    }
}
namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class Values : NativeValueBase, IValues
    {
        /// <summary>
        /// Builds a Values from another Values by passing it to the base constructor. Nothing extra
        /// is stored here.
        /// </summary>
        internal Values(Values windows_value) : base(windows_value)
        {
        }

        /// <summary>
        /// Wraps an existing native pointer. The base class takes it as its target, and it is
        /// released when this object is disposed.
        /// </summary>
        internal unsafe Values(NativeStd.AcquirerHandleHolder* psdk_value) : base(psdk_value)
        {
        }
    }
}
namespace FenleZo
{
    public partial class NativeResponseBase : IDisposable
    {
        /// <summary>
        /// Owned pointer to a FlagBox14 block; it follows the same lifetime rules as
        /// NativeValueBase.target_.
        /// </summary>
        private unsafe NativeStd.FlagBox14* target_;

        /// <summary>
        /// Uses the same rule as NativeValueBase.Equals: the runtime types must match exactly, and
        /// then only the first int of each FlagBox14 block is compared.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            if (((obj) != null))
            {
            var type = GetType();
            var obj_type = obj.GetType();
            if (((type).Equals(obj_type)))
            {
            var that = ((NativeResponseBase)(obj));
            var result = ((((((int*)(target_)))[0]) == ((((int*)(that.target_)))[0])));
            GC.KeepAlive(this);
            return result;
            }
            }
            return false;
        }

        internal unsafe NativeStd.FlagBox14* Target
        {
            get
            {
                return target_;
            }
        }

        /// <summary>
        /// Unlike NativeValueBase, this clears target_ before calling dbt or delete. Code reached
        /// from inside those calls that comes back to this object therefore sees null and releases
        /// nothing twice.
        /// </summary>
        private unsafe void ReleaseTarget()
        {
            var target = target_;
            if (((target) != null))
            {
            target_ = null;
            var inner = target;
            // Byte offset 4 read as unsigned. Zero means there is nothing to pass to dbt, and the
            // block is still deleted with size 8.
            var decref_delegate_target = ((uint)((((int*)(inner))[1])));
            if (((decref_delegate_target) != (0)))
            {
            Module1.dbt(decref_delegate_target);
            }
            Module1.delete(target, 8);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases the pointer whatever the value of disposing; subclasses that override this
        /// should call it to keep the release.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseTarget();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class UserInputEventResponse : NativeResponseBase, IUserInputEventResponse
    {
        /// <summary>
        /// Copy-style constructor that hands the other response to the base constructor.
        /// </summary>
        internal UserInputEventResponse(UserInputEventResponse windows_value) : base(windows_value)
        {
        }

        /// <summary>
        /// Takes a FlagBox14 pointer, which the base class then owns and releases on Dispose.
        /// </summary>
        internal unsafe UserInputEventResponse(NativeStd.FlagBox14* psdk_value) : base(psdk_value)
        {
        }
    }
}
namespace FenleZo
{
    public partial class NativeEventBase : IDisposable
    {
        /// <summary>
        /// Pointer to a FlagBox13 block, the same native type that
        /// CommerceListener2.handleUserInputEvent receives and wraps in a UserInputEvent.
        /// </summary>
        private unsafe NativeStd.FlagBox13* target_;

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool Equals(object obj)
        {
            // Same exact-type check and first-int comparison as the other two base classes.
            if (((obj) != null))
            {
            var type = GetType();
            var obj_type = obj.GetType();
            if (((type).Equals(obj_type)))
            {
            var that = ((NativeEventBase)(obj));
            var result = ((((((int*)(target_)))[0]) == ((((int*)(that.target_)))[0])));
            GC.KeepAlive(this);
            return result;
            }
            }
            return false;
        }

        internal unsafe NativeStd.FlagBox13* Target
        {
            get
            {
                return target_;
            }
        }

        private unsafe void ReleaseTarget()
        {
            var target = target_;
            if (((target) != null))
            {
            // Clearing first means a second Dispose, or a re-entrant one, finds null and returns
            // immediately.
            target_ = null;
            var inner = target;
            var decref_delegate_target = ((uint)((((int*)(inner))[1])));
            if (((decref_delegate_target) != (0)))
            {
            Module1.dbt(decref_delegate_target);
            }
            Module1.delete(target, 8);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The disposing flag does not change behaviour; the release always happens.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseTarget();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace FenleZo
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed partial class UserInputEvent : NativeEventBase, IUserInputEvent
    {
        /// <summary>
        /// Three public, writable static strings shared by every UserInputEvent. Because they are
        /// fields rather than constants, any code can reassign them at run time.
        /// </summary>
        public static string INPUT_MASK_CAPABILITY;
        public static string RECEIVED_TYPE;
        public static string REQUEST_TYPE;

        internal UserInputEvent(UserInputEvent windows_value) : base(windows_value)
        {
        }

        /// <summary>
        /// This is the constructor that handleUserInputEvent calls when the first int of the
        /// incoming FlagBox13 is nonzero.
        /// </summary>
        internal unsafe UserInputEvent(NativeStd.FlagBox13* psdk_value) : base(psdk_value)
        {
        }
    }
}
namespace FenleZo
{
    /// <summary>
    /// Subclasses implement the 25 abstract handlers. The constructor wires each handler to a
    /// delegate and passes all of them down through Module1, so calls that arrive through the
    /// delegates end in these overrides.
    /// </summary>
    public abstract class CommerceListener2 : IDisposable
    {
        /// <summary>
        /// Result of Module1.gwy, set once in the constructor; it is null if the 8-byte holder
        /// request returned null. ReleaseAdapter clears it.
        /// </summary>
        internal unsafe NativeStd.PaymentStateHandleHolder* adapter_;
        /// <summary>
        /// The 25 delegate fields hold every delegate passed to Module1.drz. This keeps them
        /// reachable for as long as the listener lives and does not depend on any local variable.
        /// </summary>
        private CommerceListener2AdapterHandleAmountAdjustedEventDelegate delegate_handle_amount_adjusted_event_;
        private CommerceListener2AdapterHandleBasketAdjustedEventDelegate delegate_handle_basket_adjusted_event_;
        private CommerceListener2AdapterHandleBasketEventDelegate delegate_handle_basket_event_;
        private CommerceListener2AdapterHandleCardInformationReceivedEventDelegate delegate_handle_card_information_received_event_;
        private CommerceListener2AdapterHandleCommerceEventDelegate delegate_handle_commerce_event_;
        private CommerceListener2AdapterHandleDeviceManagementEventDelegate delegate_handle_device_management_event_;
        private CommerceListener2AdapterHandleDeviceVitalsInformationEventDelegate delegate_handle_device_vitals_information_event_;
        private CommerceListener2AdapterHandleHostAuthorizationEventDelegate delegate_handle_host_authorization_event_;
        private CommerceListener2AdapterHandleHostFinalizeTransactionEventDelegate delegate_handle_host_finalize_transaction_event_;
        private CommerceListener2AdapterHandleLoyaltyReceivedEventDelegate delegate_handle_loyalty_received_event_;
        private CommerceListener2AdapterHandleNotificationEventDelegate delegate_handle_notification_event_;
        private CommerceListener2AdapterHandlePaymentCompletedEventDelegate delegate_handle_payment_completed_event_;
        private CommerceListener2AdapterHandlePinEventDelegate delegate_handle_pin_event_;
        private CommerceListener2AdapterHandlePrintEventDelegate delegate_handle_print_event_;
        private CommerceListener2AdapterHandleReceiptDeliveryMethodEventDelegate delegate_handle_receipt_delivery_method_event_;
        private CommerceListener2AdapterHandleReconciliationEventDelegate delegate_handle_reconciliation_event_;
        private CommerceListener2AdapterHandleReconciliationsListEventDelegate delegate_handle_reconciliations_list_event_;
        private CommerceListener2AdapterHandleScannerDataEventDelegate delegate_handle_scanner_data_event_;
        private CommerceListener2AdapterHandleScannerStateEventDelegate delegate_handle_scanner_state_event_;
        private CommerceListener2AdapterHandleStatusDelegate delegate_handle_status_;
        private CommerceListener2AdapterHandleStoredValueCardEventDelegate delegate_handle_stored_value_card_event_;
        private CommerceListener2AdapterHandleTerminalConfigRequestEventDelegate delegate_handle_terminal_config_request_event_;
        private CommerceListener2AdapterHandleTransactionEventDelegate delegate_handle_transaction_event_;
        private CommerceListener2AdapterHandleTransactionQueryEventDelegate delegate_handle_transaction_query_event_;
        private CommerceListener2AdapterHandleUserInputEventDelegate delegate_handle_user_input_event_;

        /// <summary>
        /// Each abstract handler receives either a new wrapper around the incoming native pointer
        /// or null. It gets null when the first int of the native block is 0, so every override
        /// must accept null.
        /// </summary>
        public abstract void HandleAmountAdjustedEvent(AmountAdjustedEvent @event);

        public abstract void HandleBasketAdjustedEvent(BasketAdjustedEvent @event);

        public abstract void HandleBasketEvent(BasketEvent @event);

        public abstract void HandleCardInformationReceivedEvent(CardInformationReceivedEvent @event);

        public abstract void HandleCommerceEvent(CommerceEvent @event);

        public abstract void HandleDeviceManagementEvent(DeviceManagementEvent @event);

        public abstract void HandleDeviceVitalsInformationEvent(DeviceVitalsInformationEvent @event);

        public abstract void HandleHostAuthorizationEvent(HostAuthorizationEvent @event);

        public abstract void HandleHostFinalizeTransactionEvent(HostFinalizeTransactionEvent @event);

        public abstract void HandleLoyaltyReceivedEvent(LoyaltyReceivedEvent @event);

        public abstract void HandleNotificationEvent(NotificationEvent @event);

        public abstract void HandlePaymentCompletedEvent(PaymentCompletedEvent @event);

        public abstract void HandlePinEvent(PinEvent @event);

        public abstract void HandlePrintEvent(PrintEvent @event);

        public abstract void HandleReceiptDeliveryMethodEvent(ReceiptDeliveryMethodEvent @event);

        public abstract void HandleReconciliationEvent(ReconciliationEvent @event);

        public abstract void HandleReconciliationsListEvent(ReconciliationsListEvent @event);

        public abstract void HandleScannerDataEvent(ScannerDataEvent @event);

        public abstract void HandleScannerStateEvent(ScannerStateEvent @event);

        /// <summary>
        /// Unlike its neighbours, this handler's parameter is named status and typed Status. It is
        /// fed by handleStatus from a FlagBox22 pointer.
        /// </summary>
        public abstract void HandleStatus(Status status);

        public abstract void HandleStoredValueCardEvent(StoredValueCardEvent @event);

        /// <summary>
        /// The method name says terminal config request, but the argument type is
        /// ConfigurationRequestEvent, built from a NativeConfigurationRequestEvent pointer.
        /// </summary>
        public abstract void HandleTerminalConfigRequestEvent(ConfigurationRequestEvent @event);

        public abstract void HandleTransactionEvent(TransactionEvent @event);

        public abstract void HandleTransactionQueryEvent(TransactionQueryEvent @event);

        public abstract void HandleUserInputEvent(UserInputEvent @event);

        /// <summary>
        /// The steps must run in this order: delegates first, then a 104-byte adapter block filled
        /// by drz, then an 8-byte holder filled by gwy. Nested try/finally blocks hand back each
        /// block if the step that fills it throws.
        /// </summary>
        public unsafe CommerceListener2()
        {
            // Each delegate binds to the matching lowercase handle method, which converts the
            // native pointer before calling the abstract override.
            delegate_handle_amount_adjusted_event_ = new CommerceListener2AdapterHandleAmountAdjustedEventDelegate(handleAmountAdjustedEvent);
            delegate_handle_basket_adjusted_event_ = new CommerceListener2AdapterHandleBasketAdjustedEventDelegate(handleBasketAdjustedEvent);
            delegate_handle_basket_event_ = new CommerceListener2AdapterHandleBasketEventDelegate(handleBasketEvent);
            delegate_handle_card_information_received_event_ = new CommerceListener2AdapterHandleCardInformationReceivedEventDelegate(handleCardInformationReceivedEvent);
            delegate_handle_commerce_event_ = new CommerceListener2AdapterHandleCommerceEventDelegate(handleCommerceEvent);
            delegate_handle_device_management_event_ = new CommerceListener2AdapterHandleDeviceManagementEventDelegate(handleDeviceManagementEvent);
            delegate_handle_device_vitals_information_event_ = new CommerceListener2AdapterHandleDeviceVitalsInformationEventDelegate(handleDeviceVitalsInformationEvent);
            delegate_handle_host_authorization_event_ = new CommerceListener2AdapterHandleHostAuthorizationEventDelegate(handleHostAuthorizationEvent);
            delegate_handle_host_finalize_transaction_event_ = new CommerceListener2AdapterHandleHostFinalizeTransactionEventDelegate(handleHostFinalizeTransactionEvent);
            delegate_handle_loyalty_received_event_ = new CommerceListener2AdapterHandleLoyaltyReceivedEventDelegate(handleLoyaltyReceivedEvent);
            delegate_handle_notification_event_ = new CommerceListener2AdapterHandleNotificationEventDelegate(handleNotificationEvent);
            delegate_handle_payment_completed_event_ = new CommerceListener2AdapterHandlePaymentCompletedEventDelegate(handlePaymentCompletedEvent);
            delegate_handle_pin_event_ = new CommerceListener2AdapterHandlePinEventDelegate(handlePinEvent);
            delegate_handle_print_event_ = new CommerceListener2AdapterHandlePrintEventDelegate(handlePrintEvent);
            delegate_handle_receipt_delivery_method_event_ = new CommerceListener2AdapterHandleReceiptDeliveryMethodEventDelegate(handleReceiptDeliveryMethodEvent);
            delegate_handle_reconciliation_event_ = new CommerceListener2AdapterHandleReconciliationEventDelegate(handleReconciliationEvent);
            delegate_handle_reconciliations_list_event_ = new CommerceListener2AdapterHandleReconciliationsListEventDelegate(handleReconciliationsListEvent);
            delegate_handle_scanner_data_event_ = new CommerceListener2AdapterHandleScannerDataEventDelegate(handleScannerDataEvent);
            delegate_handle_scanner_state_event_ = new CommerceListener2AdapterHandleScannerStateEventDelegate(handleScannerStateEvent);
            delegate_handle_status_ = new CommerceListener2AdapterHandleStatusDelegate(handleStatus);
            delegate_handle_stored_value_card_event_ = new CommerceListener2AdapterHandleStoredValueCardEventDelegate(handleStoredValueCardEvent);
            delegate_handle_terminal_config_request_event_ = new CommerceListener2AdapterHandleTerminalConfigRequestEventDelegate(handleTerminalConfigRequestEvent);
            delegate_handle_transaction_event_ = new CommerceListener2AdapterHandleTransactionEventDelegate(handleTransactionEvent);
            delegate_handle_transaction_query_event_ = new CommerceListener2AdapterHandleTransactionQueryEventDelegate(handleTransactionQueryEvent);
            delegate_handle_user_input_event_ = new CommerceListener2AdapterHandleUserInputEventDelegate(handleUserInputEvent);
            // Requests 8 bytes from Module1.@new for the holder that gwy fills and that
            // ReleaseAdapter later deletes with size 8.
            var holder = ((NativeStd.PaymentStateHandleHolder*)(Module1.@new(8u)));
            // This flag turns true only once the holder has been handed to gwy or found null. If
            // anything in between throws, the finally block below passes the holder to
            // Module1.delete.
            var holder_allocated = false;
            NativeStd.PaymentStateHandleHolder* result;
            try
            {
            // A null holder skips the adapter work entirely and leaves adapter_ null.
            if (((holder) != null))
            {
            // The 104-byte adapter block, filled by drz. The inner finally deletes it with the
            // same size if drz throws.
            var delegate_adapter = ((CommerceListener2Adapter*)(Module1.@new(104u)));
            var delegate_allocated = false;
            CommerceListener2Adapter* constructed_adapter;
            try
            {
            if (((delegate_adapter) != null))
            {
            // The delegates are passed positionally, so their order here must match drz's
            // parameter order, alphabetical by event name. Swapping two of them would route events
            // to the wrong handler.
            constructed_adapter = Module1.drz(delegate_adapter, delegate_handle_amount_adjusted_event_, delegate_handle_basket_adjusted_event_, delegate_handle_basket_event_, delegate_handle_card_information_received_event_, delegate_handle_commerce_event_, delegate_handle_device_management_event_, delegate_handle_device_vitals_information_event_, delegate_handle_host_authorization_event_, delegate_handle_host_finalize_transaction_event_, delegate_handle_loyalty_received_event_, delegate_handle_notification_event_, delegate_handle_payment_completed_event_, delegate_handle_pin_event_, delegate_handle_print_event_, delegate_handle_receipt_delivery_method_event_, delegate_handle_reconciliation_event_, delegate_handle_reconciliations_list_event_, delegate_handle_scanner_data_event_, delegate_handle_scanner_state_event_, delegate_handle_status_, delegate_handle_stored_value_card_event_, delegate_handle_terminal_config_request_event_, delegate_handle_transaction_event_, delegate_handle_transaction_query_event_, delegate_handle_user_input_event_);
            // This is only reached when drz returns without throwing, so the adapter block is
            // kept.
            delegate_allocated = true;
            }
            else
            {
            // A null block gives gwy a null adapter; the flag is still set because nothing needs
            // deleting.
            constructed_adapter = null;
            delegate_allocated = true;
            }
            }
            finally
            {
            // If drz threw, the flag is still false and the 104-byte block is handed back before
            // the exception continues.
            if (!(delegate_allocated))
            {
            Module1.delete(delegate_adapter, 104u);
            }
            }
            // Combines the holder and the adapter. An exception here leaves holder_allocated
            // false, so the outer finally deletes the holder.
            result = Module1.gwy(holder, constructed_adapter);
            holder_allocated = true;
            }
            else
            {
            result = null;
            holder_allocated = true;
            }
            }
            finally
            {
            // Deletes the holder with its 8-byte size only on the exception path.
            if (!(holder_allocated))
            {
            Module1.delete(holder, 8u);
            }
            }
            // adapter_ is either gwy's result or null. ReleaseAdapter handles both cases.
            adapter_ = result;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Uses the same pattern as the base classes. The field is cleared first, then the int at
        /// byte offset 4 goes to Module1.dbt when nonzero, then the block is deleted with size 8.
        /// </summary>
        private unsafe void ReleaseAdapter()
        {
            var target = adapter_;
            if (((target) != null))
            {
            adapter_ = null;
            var inner = target;
            var decref_delegate_target = ((uint)((((int*)(inner))[1])));
            if (((decref_delegate_target) != (0)))
            {
            Module1.dbt(decref_delegate_target);
            }
            Module1.delete(target, 8);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Each handle method follows one pattern. It reads the first int of the native event,
        /// creates a wrapper only when that int is nonzero, calls the abstract override, then keeps
        /// the listener reachable.
        /// </summary>
        internal unsafe void handleAmountAdjustedEvent(NativeStd.NativeAmountAdjustedEvent* @event)
        {
            // This dereferences @event, so the pointer itself must be non-null; the test is on its
            // first int. Example: a first int of 0 gives 0 and the override receives null, while
            // 12 gives 1 and a new wrapper.
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.AmountAdjustedEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new AmountAdjustedEvent(@event));
            // If the override throws, the exception leaves this method before GC.KeepAlive runs.
            HandleAmountAdjustedEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleBasketAdjustedEvent(NativeStd.NativeBasketAdjustedEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.BasketAdjustedEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new BasketAdjustedEvent(@event));
            HandleBasketAdjustedEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleBasketEvent(NativeStd.NativeBasketEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.BasketEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new BasketEvent(@event));
            HandleBasketEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleCardInformationReceivedEvent(NativeStd.NativeCardInformationReceivedEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.CardInformationReceivedEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new CardInformationReceivedEvent(@event));
            HandleCardInformationReceivedEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleCommerceEvent(NativeStd.NativeCommerceEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.CommerceEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new CommerceEvent(@event));
            HandleCommerceEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleDeviceManagementEvent(NativeStd.NativeDeviceManagementEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.DeviceManagementEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new DeviceManagementEvent(@event));
            HandleDeviceManagementEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleDeviceVitalsInformationEvent(NativeStd.NativeDeviceVitalsInformationEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.DeviceVitalsInformationEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new DeviceVitalsInformationEvent(@event));
            HandleDeviceVitalsInformationEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The native parameter type is NativeAuthorizationHandle, but the wrapper and handler use
        /// the HostAuthorizationEvent names.
        /// </summary>
        internal unsafe void handleHostAuthorizationEvent(NativeStd.NativeAuthorizationHandle* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.HostAuthorizationEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new HostAuthorizationEvent(@event));
            HandleHostAuthorizationEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The NativeFinalizeHandle pointer is wrapped as a HostFinalizeTransactionEvent under the
        /// same first-int rule.
        /// </summary>
        internal unsafe void handleHostFinalizeTransactionEvent(NativeStd.NativeFinalizeHandle* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.HostFinalizeTransactionEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new HostFinalizeTransactionEvent(@event));
            HandleHostFinalizeTransactionEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The NativeHandleRu pointer becomes a LoyaltyReceivedEvent, or null when its first int is
        /// 0.
        /// </summary>
        internal unsafe void handleLoyaltyReceivedEvent(NativeStd.NativeHandleRu* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.LoyaltyReceivedEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new LoyaltyReceivedEvent(@event));
            HandleLoyaltyReceivedEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleNotificationEvent(NativeStd.NativeNotificationEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.NotificationEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new NotificationEvent(@event));
            HandleNotificationEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The native type here is FlagBox30. Its first int alone decides between a
        /// PaymentCompletedEvent and null.
        /// </summary>
        internal unsafe void handlePaymentCompletedEvent(NativeStd.FlagBox30* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.PaymentCompletedEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new PaymentCompletedEvent(@event));
            HandlePaymentCompletedEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handlePinEvent(NativeStd.NativePinEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.PinEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new PinEvent(@event));
            HandlePinEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handlePrintEvent(NativeStd.NativePrintEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.PrintEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new PrintEvent(@event));
            HandlePrintEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleReceiptDeliveryMethodEvent(NativeStd.NativeReceiptDeliveryMethodEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ReceiptDeliveryMethodEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ReceiptDeliveryMethodEvent(@event));
            HandleReceiptDeliveryMethodEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleReconciliationEvent(NativeStd.NativeReconciliationEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ReconciliationEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ReconciliationEvent(@event));
            HandleReconciliationEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleReconciliationsListEvent(NativeStd.NativeReconciliationsListEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ReconciliationsListEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ReconciliationsListEvent(@event));
            HandleReconciliationsListEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// ScannerDataEvent comes from FlagBox24 and ScannerStateEvent, below, from FlagBox23; both
        /// use the same zero check.
        /// </summary>
        internal unsafe void handleScannerDataEvent(NativeStd.FlagBox24* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ScannerDataEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ScannerDataEvent(@event));
            HandleScannerDataEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleScannerStateEvent(NativeStd.FlagBox23* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ScannerStateEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ScannerStateEvent(@event));
            HandleScannerStateEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Works like the event handlers, but the wrapped result is a Status built from a FlagBox22
        /// pointer.
        /// </summary>
        internal unsafe void handleStatus(NativeStd.FlagBox22* status)
        {
            var check_nullpointer = ((((((int*)(status)))[0]) == (0)) ? 0 : 1);
            FenleZo.Status decl = ((((byte)(check_nullpointer)) == (0)) ? null : new Status(status));
            HandleStatus(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleStoredValueCardEvent(NativeStd.FlagBox21* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.StoredValueCardEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new StoredValueCardEvent(@event));
            HandleStoredValueCardEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Wraps a NativeConfigurationRequestEvent and forwards it to
        /// HandleTerminalConfigRequestEvent.
        /// </summary>
        internal unsafe void handleTerminalConfigRequestEvent(NativeStd.NativeConfigurationRequestEvent* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.ConfigurationRequestEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new ConfigurationRequestEvent(@event));
            HandleTerminalConfigRequestEvent(decl);
            GC.KeepAlive(this);
        }

        internal unsafe void handleTransactionEvent(NativeStd.FlagBox20* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.TransactionEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new TransactionEvent(@event));
            HandleTransactionEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The FlagBox18 pointer becomes a TransactionQueryEvent, or null when its first int is 0.
        /// </summary>
        internal unsafe void handleTransactionQueryEvent(NativeStd.FlagBox18* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.TransactionQueryEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new TransactionQueryEvent(@event));
            HandleTransactionQueryEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The FlagBox13 pointer becomes a UserInputEvent, which is a NativeEventBase holding that
        /// same pointer type.
        /// </summary>
        internal unsafe void handleUserInputEvent(NativeStd.FlagBox13* @event)
        {
            var check_nullpointer = ((((((int*)(@event)))[0]) == (0)) ? 0 : 1);
            FenleZo.UserInputEvent decl = ((((byte)(check_nullpointer)) == (0)) ? null : new UserInputEvent(@event));
            HandleUserInputEvent(decl);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Releases adapter_ regardless of disposing. The delegate fields are left set, so they
        /// stay reachable as long as the listener is.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseAdapter();
        }

        public void Dispose()
        {
            Dispose(true);
            // Skips finalization because the adapter has already been released here.
            GC.SuppressFinalize(this);
        }
    }
}
