internal unsafe partial class Module1
{
	/// <summary>
	/// Builds a managed list from a native vector. The begin pointer sits in the struct's first 4
	/// bytes and the end pointer in the next 4. Both are read as 32-bit ints, so this layout
	/// assumes 32-bit pointers. Each element is an 8-byte holder, and a holder whose first int is
	/// zero adds a null entry instead of a MenuEntry, so the list count equals the element count.
	/// Example: begin 0x2000 and end 0x2018 span 24 bytes and give three entries.
	/// </summary>
	internal static System.Collections.Generic.IList<FenleZo.MenuEntry> MenuEntryListFromNative(NativeStd.DeferredConnectionState* list)
	{
		{
			// Offset 0 of the vector struct holds the begin pointer of the native range.
			NativeStd.ContactHandleHolder* _First = (NativeStd.ContactHandleHolder*)(*(int*)list);
			// Offset 4 holds the one-past-the-end pointer. The loop stops only when the cursor
			// equals it, so end must lie a whole number of 8-byte steps past begin.
			NativeStd.ContactHandleHolder* _Last = (NativeStd.ContactHandleHolder*)(*(int*)((nint)list + 4));
			System.Collections.Generic.IList<FenleZo.MenuEntry> vector = new System.Collections.Generic.List<FenleZo.MenuEntry>();
			// When begin equals end the loop is skipped and an empty, non-null list is returned.
			if (_First != _Last)
			{
				do
				{
					// A holder's first int is the native object pointer. Zero maps to null;
					// otherwise the MenuEntry constructor receives the holder's address, not the
					// pointer stored inside it.
					vector.Add((*(int*)_First == 0) ? null : new FenleZo.MenuEntry(_First));
					// Advances by the 8-byte holder size, the same stride the array variant
					// divides by through its shift of 3.
					_First = (NativeStd.ContactHandleHolder*)((nint)_First + 8);
				}
				while (_First != _Last);
			}
			return vector;
		}
	}

	/// <summary>
	/// Walks the range the same way as MenuEntryListFromNative but fills a fixed-size array. The
	/// local names are reversed here: _Last holds the begin pointer read from offset 0, and _First
	/// holds the end pointer read from offset 4.
	/// </summary>
	internal static FenleZo.MenuEntry[] MenuEntryArrayFromNative(NativeStd.DeferredConnectionState* array)
	{
		NativeStd.ContactHandleHolder* _First = (NativeStd.ContactHandleHolder*)(*(int*)((nint)array + 4));
		NativeStd.ContactHandleHolder* _Last = (NativeStd.ContactHandleHolder*)(*(int*)array);
		// The slot count is the byte span shifted right by 3, which is division by the 8-byte
		// holder size. Example: end 0x3040 minus begin 0x3000 is 64 bytes, giving 8 slots. The
		// cast to int binds before the shift.
		FenleZo.MenuEntry[] result = new FenleZo.MenuEntry[(int)((nint)_First - (nint)_Last) >> 3];
		// index is the next slot to fill. It finishes equal to the array length when the span is a
		// multiple of 8.
		int index = 0;
		{
			NativeStd.ContactHandleHolder* _First2 = _Last;
			NativeStd.ContactHandleHolder* end = _First;
			// An empty span leaves a zero-length array, which is still returned rather than null.
			if (_First2 != end)
			{
				do
				{
					// A holder with a zero pointer yields a null slot, exactly as in the list
					// variant.
					FenleZo.MenuEntry menuEntry = ((*(int*)_First2 == 0) ? null : new FenleZo.MenuEntry(_First2));
					result[index] = menuEntry;
					index++;
					_First2 = (NativeStd.ContactHandleHolder*)((nint)_First2 + 8);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	/// <summary>
	/// Returns a managed Values only when the pointer in the holder's first 4 bytes is non-zero,
	/// and null otherwise, so callers must handle a missing object. The wrapper is constructed from
	/// the holder address itself.
	/// </summary>
	internal static FenleZo.Values ValuesFromNative(NativeStd.AcquirerHandleHolder* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.Values(native);
		}
		return null;
	}

	/// <summary>
	/// Reinterprets the holder's first 32-bit field as the Values pointer. An empty holder
	/// therefore yields a zero pointer, not null from a managed check.
	/// </summary>
	internal static fenlezo.Values* GetValuesHandle(NativeStd.AcquirerHandleHolder* handle)
	{
		return (fenlezo.Values*)(*(int*)handle);
	}

	/// <summary>
	/// Copies a native int vector into a new managed list: begin is at offset 0, end at offset 4,
	/// and the stride is 4 bytes. Example: begin 0x100 and end 0x10C give three ints.
	/// </summary>
	internal static System.Collections.Generic.IList<int> IntListFromNative(NativeStd.DeferredStateBuffer* list)
	{
		{
			int* _First = (int*)(*(int*)list);
			int* _Last = (int*)(*(int*)((nint)list + 4));
			System.Collections.Generic.IList<int> vector = new System.Collections.Generic.List<int>();
			if (_First != _Last)
			{
				do
				{
					// The value is copied, so later writes to the native buffer do not show up in
					// the returned list.
					vector.Add(*_First);
					_First = (int*)((nint)_First + 4);
				}
				while (_First != _Last);
			}
			return vector;
		}
	}

	/// <summary>
	/// Array form of IntListFromNative. As in MenuEntryArrayFromNative, _Last carries the begin
	/// pointer and _First carries the end.
	/// </summary>
	internal static int[] IntArrayFromNative(NativeStd.DeferredStateBuffer* array)
	{
		int* _First = (int*)(*(int*)((nint)array + 4));
		int* _Last = (int*)(*(int*)array);
		// One slot per 4-byte int, computed by shifting the byte span right by 2. A 12-byte span
		// gives 3 slots.
		int[] result = new int[(int)((nint)_First - (nint)_Last) >> 2];
		int index = 0;
		{
			int* _First2 = _Last;
			int* end = _First;
			if (_First2 != end)
			{
				do
				{
					// Each int is copied by value into the next slot.
					result[index] = *_First2;
					index++;
					_First2 = (int*)((nint)_First2 + 4);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	/// <summary>
	/// Returns the response pointer stored in the holder's first field. The result is zero when the
	/// holder is empty.
	/// </summary>
	internal static fenlezo.UserInputEventResponse* GetUserInputEventResponseHandle(NativeStd.FlagBox14* handle)
	{
		return (fenlezo.UserInputEventResponse*)(*(int*)handle);
	}

	/// <summary>
	/// Unwraps the UserInputEvent pointer from the same first field that UserInputEventFromNative
	/// tests.
	/// </summary>
	internal static fenlezo.UserInputEvent* GetUserInputEventHandle(NativeStd.FlagBox13* handle)
	{
		return (fenlezo.UserInputEvent*)(*(int*)handle);
	}

	/// <summary>
	/// Returns null for an empty holder, and otherwise a wrapper built on the holder's address. The
	/// event and object *FromNative helpers that follow use this same test of the first 32-bit
	/// field against zero.
	/// </summary>
	internal static FenleZo.UserInputEventResponse UserInputEventResponseFromNative(NativeStd.FlagBox14* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.UserInputEventResponse(native);
		}
		return null;
	}

	/// <summary>
	/// Only the first 32-bit field decides presence; the rest of the native event is not read here.
	/// </summary>
	internal static FenleZo.AmountAdjustedEvent AmountAdjustedEventFromNative(NativeStd.NativeAmountAdjustedEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.AmountAdjustedEvent(native);
		}
		return null;
	}

	internal static FenleZo.BasketAdjustedEvent BasketAdjustedEventFromNative(NativeStd.NativeBasketAdjustedEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.BasketAdjustedEvent(native);
		}
		return null;
	}

	internal static FenleZo.BasketEvent BasketEventFromNative(NativeStd.NativeBasketEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.BasketEvent(native);
		}
		return null;
	}

	/// <summary>
	/// The wrapper is given the holder pointer, so it refers to native memory and holds no copy.
	/// </summary>
	internal static FenleZo.CardInformationReceivedEvent CardInformationReceivedEventFromNative(NativeStd.NativeCardInformationReceivedEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.CardInformationReceivedEvent(native);
		}
		return null;
	}

	internal static FenleZo.CommerceEvent CommerceEventFromNative(NativeStd.NativeCommerceEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.CommerceEvent(native);
		}
		return null;
	}

	internal static FenleZo.DeviceManagementEvent DeviceManagementEventFromNative(NativeStd.NativeDeviceManagementEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.DeviceManagementEvent(native);
		}
		return null;
	}

	internal static FenleZo.DeviceVitalsInformationEvent DeviceVitalsInformationEventFromNative(NativeStd.NativeDeviceVitalsInformationEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.DeviceVitalsInformationEvent(native);
		}
		return null;
	}

	/// <summary>
	/// The parameter type name differs from the event name, but presence is still judged by the
	/// first 32-bit field alone.
	/// </summary>
	internal static FenleZo.HostAuthorizationEvent HostAuthorizationEventFromNative(NativeStd.NativeAuthorizationHandle* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.HostAuthorizationEvent(native);
		}
		return null;
	}

	internal static FenleZo.HostFinalizeTransactionEvent HostFinalizeTransactionEventFromNative(NativeStd.NativeFinalizeHandle* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.HostFinalizeTransactionEvent(native);
		}
		return null;
	}

	internal static FenleZo.LoyaltyReceivedEvent LoyaltyReceivedEventFromNative(NativeStd.NativeHandleRu* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.LoyaltyReceivedEvent(native);
		}
		return null;
	}

	internal static FenleZo.NotificationEvent NotificationEventFromNative(NativeStd.NativeNotificationEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.NotificationEvent(native);
		}
		return null;
	}

	/// <summary>
	/// FlagBox30 is treated like every other holder here: a non-zero first field means an event is
	/// present.
	/// </summary>
	internal static FenleZo.PaymentCompletedEvent PaymentCompletedEventFromNative(NativeStd.FlagBox30* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.PaymentCompletedEvent(native);
		}
		return null;
	}

	internal static FenleZo.PinEvent PinEventFromNative(NativeStd.NativePinEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.PinEvent(native);
		}
		return null;
	}

	internal static FenleZo.PrintEvent PrintEventFromNative(NativeStd.NativePrintEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.PrintEvent(native);
		}
		return null;
	}

	internal static FenleZo.ReceiptDeliveryMethodEvent ReceiptDeliveryMethodEventFromNative(NativeStd.NativeReceiptDeliveryMethodEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ReceiptDeliveryMethodEvent(native);
		}
		return null;
	}

	internal static FenleZo.ReconciliationEvent ReconciliationEventFromNative(NativeStd.NativeReconciliationEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ReconciliationEvent(native);
		}
		return null;
	}

	internal static FenleZo.ReconciliationsListEvent ReconciliationsListEventFromNative(NativeStd.NativeReconciliationsListEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ReconciliationsListEvent(native);
		}
		return null;
	}

	internal static FenleZo.ScannerDataEvent ScannerDataEventFromNative(NativeStd.FlagBox24* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ScannerDataEvent(native);
		}
		return null;
	}

	internal static FenleZo.ScannerStateEvent ScannerStateEventFromNative(NativeStd.FlagBox23* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ScannerStateEvent(native);
		}
		return null;
	}

	/// <summary>
	/// A zero first field returns null, so a missing status reaches managed code as null rather
	/// than as an empty Status.
	/// </summary>
	internal static FenleZo.Status StatusFromNative(NativeStd.FlagBox22* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.Status(native);
		}
		return null;
	}

	internal static FenleZo.StoredValueCardEvent StoredValueCardEventFromNative(NativeStd.FlagBox21* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.StoredValueCardEvent(native);
		}
		return null;
	}

	internal static FenleZo.ConfigurationRequestEvent ConfigurationRequestEventFromNative(NativeStd.NativeConfigurationRequestEvent* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ConfigurationRequestEvent(native);
		}
		return null;
	}

	internal static FenleZo.TransactionEvent TransactionEventFromNative(NativeStd.FlagBox20* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.TransactionEvent(native);
		}
		return null;
	}

	internal static FenleZo.TransactionQueryEvent TransactionQueryEventFromNative(NativeStd.FlagBox18* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.TransactionQueryEvent(native);
		}
		return null;
	}

	/// <summary>
	/// This is the null-returning counterpart of GetUserInputEventHandle above. Both read the same
	/// field.
	/// </summary>
	internal static FenleZo.UserInputEvent UserInputEventFromNative(NativeStd.FlagBox13* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.UserInputEvent(native);
		}
		return null;
	}

	/// <summary>
	/// Plain enum cast with no range check. A native value that has no named managed member passes
	/// through as its raw number; for example, native 7 becomes (ConnectionStatus)7.
	/// </summary>
	internal static FenleZo.ConnectionStatus ToManagedConnectionStatus(fenlezo.ConnectionStatus managed)
	{
		return (FenleZo.ConnectionStatus)managed;
	}

	/// <summary>
	/// Fills an optional enum slot: the int value goes at offset 0, then the has-value byte at
	/// offset 4 is set to 1. The result pointer is returned so calls can be nested. Each Assign*
	/// helper below uses this same layout of a 4-byte value followed by a 1-byte flag.
	/// </summary>
	internal static NativeStd.ConnectionStatusOptional* AssignConnectionStatus(NativeStd.ConnectionStatusOptional* result, fenlezo.ConnectionStatus* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	/// <summary>
	/// Inverse of ToManagedConnectionStatus. The round trip keeps the underlying int exactly.
	/// </summary>
	internal static fenlezo.ConnectionStatus ToNativeConnectionStatus(FenleZo.ConnectionStatus managed)
	{
		return (fenlezo.ConnectionStatus)managed;
	}

	/// <summary>
	/// Reads the callback pointer from the holder's first field without testing it.
	/// </summary>
	internal static fenlezo.ConnectionCallback* GetConnectionCallbackHandle(NativeStd.FlagBox15* handle)
	{
		return (fenlezo.ConnectionCallback*)(*(int*)handle);
	}

	/// <summary>
	/// Returns null when the holder's pointer is zero, as ConnectionCallbackFromNative's callers
	/// see it.
	/// </summary>
	internal static FenleZo.ConnectionCallback ConnectionCallbackFromNative(NativeStd.FlagBox15* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.ConnectionCallback(native);
		}
		return null;
	}

	/// <summary>
	/// Returns its argument unchanged, with no read or copy of the pointed-to memory. The other
	/// PassThrough* helpers in this class behave the same way for their own pointer types.
	/// </summary>
	internal static NativeStd.ElementBuffer* PassThroughAew(NativeStd.ElementBuffer* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.NativeStringMap* PassThroughXd(NativeStd.NativeStringMap* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.EmvContactOptional* PassThroughTu(NativeStd.EmvContactOptional* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.EmvContactlessOptional* PassThroughTv(NativeStd.EmvContactlessOptional* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.NativeAexHandle* PassThroughAex(NativeStd.NativeAexHandle* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.NativeMerchantArray* PassThroughAey(NativeStd.NativeMerchantArray* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Copies an optional only when the source's has-value byte at offset 48 is set. The payload is
	/// copied first, and the destination flag is set afterwards. When the source is empty nothing
	/// is written, so the destination keeps whatever value and flag it already had.
	/// </summary>
	internal static void CopyOptionalEmvContact(NativeStd.EmvContactStorageFifth* _Result, NativeStd.EmvContactStorageFifth* _Right)
	{
		if (*(sbyte*)((nint)_Right + 48) != 0)
		{
			// The payload starts at offset 0 of the optional, so the optional's address doubles as
			// the EmvContact address.
			CopyEmvContact((fenlezo.EmvContact*)_Result, (fenlezo.EmvContact*)_Right);
			*(sbyte*)((nint)_Result + 48) = 1;
		}
	}

	/// <summary>
	/// Same pattern, with the has-value byte at offset 36, right after the EmvContactless payload.
	/// </summary>
	internal static void CopyOptionalEmvContactless(NativeStd.EmvContactlessStorageFifth* _Result, NativeStd.EmvContactlessStorageFifth* _Right)
	{
		if (*(sbyte*)((nint)_Right + 36) != 0)
		{
			CopyEmvContactless((fenlezo.EmvContactless*)_Result, (fenlezo.EmvContactless*)_Right);
			*(sbyte*)((nint)_Result + 36) = 1;
		}
	}

	/// <summary>
	/// The flag at offset 12 follows a 12-byte payload, which is copied through
	/// CopyAllowedPendingSafAmounts before the destination flag is set.
	/// </summary>
	internal static void CopyOptionalBcu(NativeStd.ForwardAfn* _Result, NativeStd.ForwardAfn* _Right)
	{
		if (*(sbyte*)((nint)_Right + 12) != 0)
		{
			CopyAllowedPendingSafAmounts((NativeStd.AllowedPendingSafAmountHelper*)_Result, (NativeStd.AllowedPendingSafAmountHelper*)_Right);
			*(sbyte*)((nint)_Result + 12) = 1;
		}
	}

	/// <summary>
	/// Identity pass for the device-state pointer; nothing is dereferenced.
	/// </summary>
	internal static fenlezo.PaymentDeviceState* PassThroughPaymentDeviceState(fenlezo.PaymentDeviceState* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.NativeOptionalTerminalPaymentConfig* PassThroughTw(NativeStd.NativeOptionalTerminalPaymentConfig* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same optional copy with the has-value byte at offset 128, after the TerminalPaymentConfig
	/// payload.
	/// </summary>
	internal static void CopyOptionalTerminalPaymentConfig(NativeStd.ForwardAfs* _Result, NativeStd.ForwardAfs* _Right)
	{
		if (*(sbyte*)((nint)_Right + 128) != 0)
		{
			CopyTerminalPaymentConfig((fenlezo.TerminalPaymentConfig*)_Result, (fenlezo.TerminalPaymentConfig*)_Right);
			*(sbyte*)((nint)_Result + 128) = 1;
		}
	}

	/// <summary>
	/// Converts a contiguous native range of 116-byte Acquirer records into a managed array. _Last
	/// holds begin from offset 0 and _First holds end from offset 4. Unlike the MenuEntry helpers,
	/// no element is tested for zero.
	/// </summary>
	internal static FenleZo.Acquirer[] AcquirerArrayFromNative(NativeStd.NativeAcquirerArray* array)
	{
		fenlezo.Acquirer* _First = (fenlezo.Acquirer*)(*(int*)((nint)array + 4));
		fenlezo.Acquirer* _Last = (fenlezo.Acquirer*)(*(int*)array);
		// Integer division by the 116-byte record size. Example: a 348-byte span gives 3
		// acquirers.
		FenleZo.Acquirer[] result = new FenleZo.Acquirer[(int)((nint)_First - (nint)_Last) / 116];
		int index = 0;
		{
			fenlezo.Acquirer* _First2 = _Last;
			fenlezo.Acquirer* end = _First;
			if (_First2 != end)
			{
				do
				{
					// Uses an implicit conversion from the native record pointer to
					// FenleZo.Acquirer, which that type must define.
					FenleZo.Acquirer acquirer = _First2;
					result[index++] = acquirer;
					// This stride must equal the divisor used to size the array, or index would
					// run past the array's length.
					_First2 = (fenlezo.Acquirer*)((nint)_First2 + 116);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	/// <summary>
	/// Same scheme for 60-byte records: a 180-byte span gives 3 entries.
	/// </summary>
	internal static FenleZo.AlternativePaymentMethod[] AlternativePaymentMethodArrayFromNative(NativeStd.NativeAlternativePaymentMethodArray* array)
	{
		fenlezo.AlternativePaymentMethod* _First = (fenlezo.AlternativePaymentMethod*)(*(int*)((nint)array + 4));
		fenlezo.AlternativePaymentMethod* _Last = (fenlezo.AlternativePaymentMethod*)(*(int*)array);
		FenleZo.AlternativePaymentMethod[] result = new FenleZo.AlternativePaymentMethod[(int)((nint)_First - (nint)_Last) / 60];
		int index = 0;
		{
			fenlezo.AlternativePaymentMethod* _First2 = _Last;
			fenlezo.AlternativePaymentMethod* end = _First;
			if (_First2 != end)
			{
				do
				{
					// Again converted through an implicit operator on the managed type.
					FenleZo.AlternativePaymentMethod alternativePaymentMethod = _First2;
					result[index++] = alternativePaymentMethod;
					_First2 = (fenlezo.AlternativePaymentMethod*)((nint)_First2 + 60);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	/// <summary>
	/// Raw enum cast, so an unnamed native value keeps its number.
	/// </summary>
	internal static FenleZo.PaymentDeviceState ToManagedPaymentDeviceState(fenlezo.PaymentDeviceState managed)
	{
		return (FenleZo.PaymentDeviceState)managed;
	}

	/// <summary>
	/// Writes the value, then sets the has-value byte at offset 4.
	/// </summary>
	internal static NativeStd.NativeOptionalDeviceState* AssignPaymentDeviceState(NativeStd.NativeOptionalDeviceState* result, fenlezo.PaymentDeviceState* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.PaymentDeviceState ToNativePaymentDeviceState(FenleZo.PaymentDeviceState managed)
	{
		return (fenlezo.PaymentDeviceState)managed;
	}

	/// <summary>
	/// Tests the has-value byte at offset 12 of the optional. An empty optional returns null rather
	/// than an empty array; a set one is converted from the payload at offset 0.
	/// </summary>
	internal static FenleZo.AllowedPendingSAFAmount[] AllowedPendingSafAmountArrayFromNative(NativeStd.NativeAexHandle* native)
	{
		if (*(sbyte*)((nint)native + 12) != 0)
		{
			return ConvertAllowedPendingSafAmountArray((NativeStd.AllowedPendingSafAmountHelper*)native);
		}
		return null;
	}

	/// <summary>
	/// Merchant records are 344 bytes each, so a 688-byte span gives 2 entries. Begin and end are
	/// read from the same offsets as the other array helpers.
	/// </summary>
	internal static FenleZo.Merchant[] MerchantArrayFromNative(NativeStd.NativeMerchantArray* array)
	{
		fenlezo.Merchant* _First = (fenlezo.Merchant*)(*(int*)((nint)array + 4));
		fenlezo.Merchant* _Last = (fenlezo.Merchant*)(*(int*)array);
		FenleZo.Merchant[] result = new FenleZo.Merchant[(int)((nint)_First - (nint)_Last) / 344];
		int index = 0;
		{
			fenlezo.Merchant* _First2 = _Last;
			fenlezo.Merchant* end = _First;
			if (_First2 != end)
			{
				do
				{
					// Relies on an implicit conversion from the native Merchant pointer.
					FenleZo.Merchant merchant = _First2;
					result[index++] = merchant;
					_First2 = (fenlezo.Merchant*)((nint)_First2 + 344);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	/// <summary>
	/// Raw enum cast with no validation of the level value.
	/// </summary>
	internal static FenleZo.PsdkLogLevel ToManagedPsdkLogLevel(fenlezo.PsdkLogLevel managed)
	{
		return (FenleZo.PsdkLogLevel)managed;
	}

	/// <summary>
	/// Same optional layout: a 4-byte level followed by a set flag.
	/// </summary>
	internal static NativeStd.NativeLogLevel* AssignPsdkLogLevel(NativeStd.NativeLogLevel* result, fenlezo.PsdkLogLevel* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	/// <summary>
	/// Returns null when the credentials holder's pointer is zero.
	/// </summary>
	internal static FenleZo.LoginCredentials LoginCredentialsFromNative(NativeStd.FlagBox12* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.LoginCredentials(native);
		}
		return null;
	}

	/// <summary>
	/// Returns the stored credentials pointer as is, zero when empty.
	/// </summary>
	internal static fenlezo.LoginCredentials* GetLoginCredentialsHandle(NativeStd.FlagBox12* handle)
	{
		return (fenlezo.LoginCredentials*)(*(int*)handle);
	}

	internal static FenleZo.PosInformation PosInformationFromNative(NativeStd.FlagBox11* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.PosInformation(native);
		}
		return null;
	}

	internal static fenlezo.PosInformation* GetPosInformationHandle(NativeStd.FlagBox11* handle)
	{
		return (fenlezo.PosInformation*)(*(int*)handle);
	}

	internal static FenleZo.Roles ToManagedRoles(fenlezo.Roles managed)
	{
		return (FenleZo.Roles)managed;
	}

	/// <summary>
	/// Stores the Roles value and marks the optional as set.
	/// </summary>
	internal static NativeStd.NativeRoles* AssignRoles(NativeStd.NativeRoles* result, fenlezo.Roles* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	/// <summary>
	/// Returns null for an empty holder; otherwise the Employee wraps the holder address.
	/// </summary>
	internal static FenleZo.Employee EmployeeFromNative(NativeStd.BluetoothHandleHolder* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.Employee(native);
		}
		return null;
	}

	internal static fenlezo.Employee* GetEmployeeHandle(NativeStd.BluetoothHandleHolder* handle)
	{
		return (fenlezo.Employee*)(*(int*)handle);
	}

	/// <summary>
	/// Copies 4-byte native Roles values into a managed list, casting each one. Begin is at offset
	/// 0 and end at offset 4.
	/// </summary>
	internal static System.Collections.Generic.IList<FenleZo.Roles> RolesListFromNative(NativeStd.BluetoothSetupHolder* list)
	{
		{
			fenlezo.Roles* _First = (fenlezo.Roles*)(*(int*)list);
			fenlezo.Roles* _Last = (fenlezo.Roles*)(*(int*)((nint)list + 4));
			System.Collections.Generic.IList<FenleZo.Roles> vector = new System.Collections.Generic.List<FenleZo.Roles>();
			if (_First != _Last)
			{
				do
				{
					// The cast keeps raw numbers, including combinations or values with no named
					// member.
					vector.Add((FenleZo.Roles)(*_First));
					_First = (fenlezo.Roles*)((nint)_First + 4);
				}
				while (_First != _Last);
			}
			return vector;
		}
	}

	/// <summary>
	/// Array variant: the count is the span shifted right by 2, so an 8-byte span gives 2 roles.
	/// </summary>
	internal static FenleZo.Roles[] RolesArrayFromNative(NativeStd.BluetoothSetupHolder* array)
	{
		fenlezo.Roles* _First = (fenlezo.Roles*)(*(int*)((nint)array + 4));
		fenlezo.Roles* _Last = (fenlezo.Roles*)(*(int*)array);
		FenleZo.Roles[] result = new FenleZo.Roles[(int)((nint)_First - (nint)_Last) >> 2];
		int index = 0;
		{
			fenlezo.Roles* _First2 = _Last;
			fenlezo.Roles* end = _First;
			if (_First2 != end)
			{
				do
				{
					result[index++] = (FenleZo.Roles)(*_First2);
					_First2 = (fenlezo.Roles*)((nint)_First2 + 4);
				}
				while (_First2 != end);
			}
			return result;
		}
	}

	internal static FenleZo.BluetoothSetupStatus ToManagedBluetoothSetupStatus(fenlezo.BluetoothSetupStatus managed)
	{
		return (FenleZo.BluetoothSetupStatus)managed;
	}

	/// <summary>
	/// Same value-then-flag fill for BluetoothSetupStatus.
	/// </summary>
	internal static NativeStd.BluetoothSetupStatusOptional* AssignBluetoothSetupStatus(NativeStd.BluetoothSetupStatusOptional* result, fenlezo.BluetoothSetupStatus* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static FenleZo.HostDecisionType ToManagedHostDecisionType(fenlezo.HostDecisionType managed)
	{
		return (FenleZo.HostDecisionType)managed;
	}

	/// <summary>
	/// Writes the decision type at offset 0 and the has-value byte at offset 4.
	/// </summary>
	internal static NativeStd.HostDecisionTypeOptional* AssignHostDecisionType(NativeStd.HostDecisionTypeOptional* result, fenlezo.HostDecisionType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.HostDecisionType ToNativeHostDecisionType(FenleZo.HostDecisionType managed)
	{
		return (fenlezo.HostDecisionType)managed;
	}

	internal static FenleZo.HostResponseType ToManagedHostResponseType(fenlezo.HostResponseType managed)
	{
		return (FenleZo.HostResponseType)managed;
	}

	/// <summary>
	/// The same fill applied to HostResponseType.
	/// </summary>
	internal static NativeStd.HostResponseTypeOptional* AssignHostResponseType(NativeStd.HostResponseTypeOptional* result, fenlezo.HostResponseType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.HostResponseType ToNativeHostResponseType(FenleZo.HostResponseType managed)
	{
		return (fenlezo.HostResponseType)managed;
	}

	/// <summary>
	/// Null for an empty holder; otherwise the wrapper refers to the holder.
	/// </summary>
	internal static FenleZo.HostResponse HostResponseFromNative(NativeStd.FlagBox09* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.HostResponse(native);
		}
		return null;
	}

	internal static fenlezo.HostResponse* GetHostResponseHandle(NativeStd.FlagBox09* handle)
	{
		return (fenlezo.HostResponse*)(*(int*)handle);
	}

	/// <summary>
	/// Reads the BasketManager pointer from the holder's first field.
	/// </summary>
	internal static fenlezo.BasketManager* GetBasketManagerHandle(NativeStd.EarlyCaptureHandleHolder* handle)
	{
		return (fenlezo.BasketManager*)(*(int*)handle);
	}

	internal static FenleZo.EarlyCaptureOperationType ToManagedEarlyCaptureOperationType(fenlezo.EarlyCaptureOperationType managed)
	{
		return (FenleZo.EarlyCaptureOperationType)managed;
	}

	/// <summary>
	/// Fills the early-capture optional: value first, then flag.
	/// </summary>
	internal static NativeStd.EarlyCaptureOperationTypeOptional* AssignEarlyCaptureOperationType(NativeStd.EarlyCaptureOperationTypeOptional* result, fenlezo.EarlyCaptureOperationType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.EarlyCaptureOperationType ToNativeEarlyCaptureOperationType(FenleZo.EarlyCaptureOperationType managed)
	{
		return (fenlezo.EarlyCaptureOperationType)managed;
	}

	internal static FenleZo.LoyaltyHandlingType ToManagedLoyaltyHandlingType(fenlezo.LoyaltyHandlingType managed)
	{
		return (FenleZo.LoyaltyHandlingType)managed;
	}

	/// <summary>
	/// Fills the loyalty-handling optional the same way.
	/// </summary>
	internal static NativeStd.LoyaltyHandlingTypeOptional* AssignLoyaltyHandlingType(NativeStd.LoyaltyHandlingTypeOptional* result, fenlezo.LoyaltyHandlingType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.LoyaltyHandlingType ToNativeLoyaltyHandlingType(FenleZo.LoyaltyHandlingType managed)
	{
		return (fenlezo.LoyaltyHandlingType)managed;
	}

	/// <summary>
	/// Presence is judged by the holder's first field being non-zero.
	/// </summary>
	internal static FenleZo.CardAcquisitionRequest CardAcquisitionRequestFromNative(NativeStd.DisplayStateHandleHolder* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.CardAcquisitionRequest(native);
		}
		return null;
	}

	internal static fenlezo.CardAcquisitionRequest* GetCardAcquisitionRequestHandle(NativeStd.DisplayStateHandleHolder* handle)
	{
		return (fenlezo.CardAcquisitionRequest*)(*(int*)handle);
	}

	/// <summary>
	/// Returns null when the display-output holder is empty.
	/// </summary>
	internal static FenleZo.DisplayOutput DisplayOutputFromNative(NativeStd.NativeDisplayOutput* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.DisplayOutput(native);
		}
		return null;
	}

	internal static FenleZo.DisplayType ToManagedDisplayType(fenlezo.DisplayType managed)
	{
		return (FenleZo.DisplayType)managed;
	}

	/// <summary>
	/// Writes the display type, then marks the optional as set.
	/// </summary>
	internal static NativeStd.DisplayTypeOptional* AssignDisplayType(NativeStd.DisplayTypeOptional* result, fenlezo.DisplayType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.DisplayType ToNativeDisplayType(FenleZo.DisplayType managed)
	{
		return (fenlezo.DisplayType)managed;
	}

	/// <summary>
	/// Returns the stored response pointer without a zero check.
	/// </summary>
	internal static fenlezo.OnlineAuthorizationResponse* GetOnlineAuthorizationResponseHandle(NativeStd.FlagBox05* handle)
	{
		return (fenlezo.OnlineAuthorizationResponse*)(*(int*)handle);
	}

	internal static FenleZo.PinRequest PinRequestFromNative(NativeStd.FlagBox04* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.PinRequest(native);
		}
		return null;
	}

	/// <summary>
	/// Stores the PinRequestType value into a NativeOptionalPinRequest slot, using the same 4-byte
	/// value plus flag layout.
	/// </summary>
	internal static NativeStd.NativeOptionalPinRequest* AssignPinRequestType(NativeStd.NativeOptionalPinRequest* result, fenlezo.PinRequestType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static FenleZo.PinRequestType ToManagedPinRequestType(fenlezo.PinRequestType managed)
	{
		return (FenleZo.PinRequestType)managed;
	}

	internal static fenlezo.DeviceManagementAction* PassThroughDeviceManagementAction(fenlezo.DeviceManagementAction* _Arg)
	{
		return _Arg;
	}

	internal static FenleZo.EncryptionOptions ToManagedEncryptionOptions(fenlezo.EncryptionOptions managed)
	{
		return (FenleZo.EncryptionOptions)managed;
	}

	/// <summary>
	/// Fills the EncryptionOptions optional in the usual order.
	/// </summary>
	internal static NativeStd.EncryptionOptionsOptional* AssignEncryptionOptions(NativeStd.EncryptionOptionsOptional* result, fenlezo.EncryptionOptions* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.EncryptionOptions ToNativeEncryptionOptions(FenleZo.EncryptionOptions managed)
	{
		return (fenlezo.EncryptionOptions)managed;
	}

	internal static FenleZo.EncryptionType ToManagedEncryptionType(fenlezo.EncryptionType managed)
	{
		return (FenleZo.EncryptionType)managed;
	}

	/// <summary>
	/// Fills the EncryptionType optional in the usual order.
	/// </summary>
	internal static NativeStd.EncryptionTypeOptional* AssignEncryptionType(NativeStd.EncryptionTypeOptional* result, fenlezo.EncryptionType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.EncryptionType ToNativeEncryptionType(FenleZo.EncryptionType managed)
	{
		return (fenlezo.EncryptionType)managed;
	}

	internal static FenleZo.PinType ToManagedPinType(fenlezo.PinType managed)
	{
		return (FenleZo.PinType)managed;
	}

	/// <summary>
	/// Fills the PinType optional in the usual order.
	/// </summary>
	internal static NativeStd.NativeOptionalPin* AssignPinType(NativeStd.NativeOptionalPin* result, fenlezo.PinType* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	internal static fenlezo.PinType ToNativePinType(FenleZo.PinType managed)
	{
		return (fenlezo.PinType)managed;
	}

	/// <summary>
	/// Returns null for an empty holder, and otherwise an EncryptionRequest over the holder
	/// address.
	/// </summary>
	internal static FenleZo.EncryptionRequest EncryptionRequestFromNative(NativeStd.FlagBox03* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.EncryptionRequest(native);
		}
		return null;
	}

	internal static fenlezo.EncryptionRequest* GetEncryptionRequestHandle(NativeStd.FlagBox03* handle)
	{
		return (fenlezo.EncryptionRequest*)(*(int*)handle);
	}

	internal static NativeStd.NativePresentationMethodList* PassThroughAgz(NativeStd.NativePresentationMethodList* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.FrdBlockNativeOne* PassThroughZg(NativeStd.FrdBlockNativeOne* _Arg)
	{
		return _Arg;
	}

	internal static NativeStd.BczBlockNativeOne* PassThroughZw(NativeStd.BczBlockNativeOne* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Transfers the payload only when the source's has-value byte at offset 12 is set, through
	/// MoveAssignFrom, then sets the destination flag. An empty source leaves the destination
	/// untouched.
	/// </summary>
	internal static void CopyOptionalAhe(NativeStd.ForwardAhe* _Result, NativeStd.ForwardAhe* _Right)
	{
		if (*(sbyte*)((nint)_Right + 12) != 0)
		{
			MoveAssignFrom((NativeStd.DeferredReaderState*)_Result, (NativeStd.DeferredReaderState*)_Right);
			*(sbyte*)((nint)_Result + 12) = 1;
		}
	}

	/// <summary>
	/// Same flag test at offset 12, with the payload handled by MoveAssignNativeTree.
	/// </summary>
	internal static void CopyOptionalZq(NativeStd.ForwardZq* _Result, NativeStd.ForwardZq* _Right)
	{
		if (*(sbyte*)((nint)_Right + 12) != 0)
		{
			MoveAssignNativeTree((NativeStd.ElementBuffer*)_Result, (NativeStd.ElementBuffer*)_Right);
			*(sbyte*)((nint)_Result + 12) = 1;
		}
	}

	/// <summary>
	/// Same flag test at offset 12, with the payload handled by MoveTokenParametersVector.
	/// </summary>
	internal static void CopyOptionalAaq(NativeStd.BczBlockNativeSix* _Result, NativeStd.BczBlockNativeSix* _Right)
	{
		if (*(sbyte*)((nint)_Right + 12) != 0)
		{
			MoveTokenParametersVector((NativeStd.BczBlockTarget*)_Result, (NativeStd.BczBlockTarget*)_Right);
			*(sbyte*)((nint)_Result + 12) = 1;
		}
	}

	/// <summary>
	/// Returns null when the optional's has-value byte at offset 12 is clear. Otherwise the array
	/// is read from the payload at offset 0.
	/// </summary>
	internal static FenleZo.PresentationMethod[] PresentationMethodArrayFromNative(NativeStd.NativePresentationMethodList* native)
	{
		if (*(sbyte*)((nint)native + 12) != 0)
		{
			return ReadPresentationMethodArray((NativeStd.DeferredReaderState*)native);
		}
		return null;
	}

	/// <summary>
	/// Returns the stored ReportManager pointer as is.
	/// </summary>
	internal static fenlezo.ReportManager* GetReportManagerHandle(NativeStd.FlagBox02* handle)
	{
		return (fenlezo.ReportManager*)(*(int*)handle);
	}

	internal static FenleZo.TransactionManagerState ToManagedTransactionManagerState(fenlezo.TransactionManagerState managed)
	{
		return (FenleZo.TransactionManagerState)managed;
	}

	/// <summary>
	/// Fills the manager-state optional: value at offset 0, flag at offset 4.
	/// </summary>
	internal static NativeStd.NativeOptionalTransactionManagerState* AssignTransactionManagerState(NativeStd.NativeOptionalTransactionManagerState* result, fenlezo.TransactionManagerState* _Right)
	{
		*(int*)result = *(int*)_Right;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}

	/// <summary>
	/// Returns null for an empty holder, and otherwise an UpdateKeyRequest over the holder.
	/// </summary>
	internal static FenleZo.UpdateKeyRequest UpdateKeyRequestFromNative(NativeStd.FlagBox01* native)
	{
		if (*(int*)native != 0)
		{
			return new FenleZo.UpdateKeyRequest(native);
		}
		return null;
	}

	internal static fenlezo.UpdateKeyRequest* GetUpdateKeyRequestHandle(NativeStd.FlagBox01* handle)
	{
		return (fenlezo.UpdateKeyRequest*)(*(int*)handle);
	}

	/// <summary>
	/// Reads the TransactionManager pointer from the holder's first field.
	/// </summary>
	internal static fenlezo.TransactionManager* GetTransactionManagerHandle(NativeStd.NativeHandleVe* handle)
	{
		return (fenlezo.TransactionManager*)(*(int*)handle);
	}

	/// <summary>
	/// A null managed enum clears only the has-value flag and leaves the stored int as it was. A
	/// non-null value must box a FenleZo.ReceiptType; any other enum type makes the unboxing
	/// cast throw.
	/// </summary>
	internal static NativeStd.NativeReceiptTypeOptional* AssignReceiptType(NativeStd.NativeReceiptTypeOptional* result, System.Enum managed)
	{
		if (managed == null)
		{
			*(sbyte*)((nint)result + 4) = 0;
			return result;
		}
		*(int*)result = (int)(FenleZo.ReceiptType)(object)managed;
		*(sbyte*)((nint)result + 4) = 1;
		return result;
	}
}
