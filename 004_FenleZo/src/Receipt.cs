/*
 * Maps receipt records from native memory into managed types and wraps several receipt values in
 * optional containers, some of which can also be written back to unmanaged buffers. ReceiptData is
 * filled by reading 47 optional UTF-8 strings from a native record, one 28-byte slot each, and
 * ReceiptDataTyped carries a single optional authorization method. The Optional classes share one
 * pattern: a boxed value plus a has_value_ flag, and a copy constructor through which each managed
 * conversion into the wrapper passes. The enum variants add a writer that stores the enum as an
 * int with a presence byte at offset 4. Receipt adds no state and inherits its handle lifetime
 * from NativeWrapper.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenleZo
{
	/// <summary>
	/// Read-only set of receipt fields, all strings, any of which may be null when the native
	/// record marks it absent. Fields are declared alphabetically, while the constructor follows
	/// the native record's order, so a new field needs a matching position in the constructor, in
	/// op_Implicit, and in the offsets.
	/// </summary>
	[ComVisible(true)]
	public struct ReceiptData
	{
		private string acType_;
		private string acValue_;
		private string acquirerID_;
		private string acquirerName_;
		private string aed_;
		private string aid_;
		private string apmName_;
		private string arc_;
		private string atc_;
		private string authCode_;
		private string authSource_;
		private string cardBrand_;
		private string cashbackAmount_;
		private string currency_;
		private string cvmType_;
		private string encryptedKsn_;
		private string encryptedPan_;
		private string expiryDate_;
		private string maskedPAN_;
		private string merchantAddress1_;
		private string merchantAddress2_;
		private string merchantAddress3_;
		private string merchantAddress4_;
		private string merchantID_;
		private string merchantName_;
		private string merchantPhoneNumber_;
		private string merchantRegNumber_;
		private string offlineDeletedReceipt_;
		private string offlineDeletedTimeStamp_;
		private string paymentInstrument_;
		private string poiSerialNumber_;
		private string psn_;
		private string receiptCopy_;
		private string refNumber_;
		private string rejectionReason_;
		private string surchargeAmount_;
		private string taxAmount_;
		private string terminalID_;
		private string tipsAmount_;
		private string totalAmount_;
		private string transactionAmount_;
		private string transactionResult_;
		private string transactionResultCode_;
		private string transactionTimeStamp_;
		private string transactionType_;
		private string tsi_;
		private string tvr_;

		/// <summary>
		/// Parameters run in native layout order, matching the call at the end of op_Implicit; all
		/// 47 are positional strings, so two swapped arguments still compile and put values under
		/// the wrong properties.
		/// </summary>
		public ReceiptData(string receiptCopy, string offlineDeletedReceipt, string offlineDeletedTimeStamp, string transactionType, string merchantName, string merchantAddress1, string merchantAddress2, string merchantAddress3, string merchantAddress4, string merchantPhoneNumber, string merchantRegNumber, string transactionTimeStamp, string currency, string transactionAmount, string taxAmount, string cashbackAmount, string surchargeAmount, string tipsAmount, string totalAmount, string apmName, string cvmType, string cardBrand, string psn, string paymentInstrument, string maskedPAN, string poiSerialNumber, string terminalID, string acquirerName, string acquirerID, string merchantID, string atc, string aed, string aid, string authSource, string acType, string acValue, string arc, string authCode, string refNumber, string tvr, string tsi, string transactionResult, string transactionResultCode, string rejectionReason, string expiryDate, string encryptedPan, string encryptedKsn)
		{
			acType_ = acType;
			acValue_ = acValue;
			acquirerID_ = acquirerID;
			acquirerName_ = acquirerName;
			aed_ = aed;
			aid_ = aid;
			apmName_ = apmName;
			arc_ = arc;
			atc_ = atc;
			authCode_ = authCode;
			authSource_ = authSource;
			cardBrand_ = cardBrand;
			cashbackAmount_ = cashbackAmount;
			currency_ = currency;
			cvmType_ = cvmType;
			encryptedKsn_ = encryptedKsn;
			encryptedPan_ = encryptedPan;
			expiryDate_ = expiryDate;
			maskedPAN_ = maskedPAN;
			merchantAddress1_ = merchantAddress1;
			merchantAddress2_ = merchantAddress2;
			merchantAddress3_ = merchantAddress3;
			merchantAddress4_ = merchantAddress4;
			merchantID_ = merchantID;
			merchantName_ = merchantName;
			merchantPhoneNumber_ = merchantPhoneNumber;
			merchantRegNumber_ = merchantRegNumber;
			offlineDeletedReceipt_ = offlineDeletedReceipt;
			offlineDeletedTimeStamp_ = offlineDeletedTimeStamp;
			paymentInstrument_ = paymentInstrument;
			poiSerialNumber_ = poiSerialNumber;
			psn_ = psn;
			receiptCopy_ = receiptCopy;
			refNumber_ = refNumber;
			rejectionReason_ = rejectionReason;
			surchargeAmount_ = surchargeAmount;
			taxAmount_ = taxAmount;
			terminalID_ = terminalID;
			tipsAmount_ = tipsAmount;
			totalAmount_ = totalAmount;
			transactionAmount_ = transactionAmount;
			transactionResult_ = transactionResult;
			transactionResultCode_ = transactionResultCode;
			transactionTimeStamp_ = transactionTimeStamp;
			transactionType_ = transactionType;
			tsi_ = tsi;
			tvr_ = tvr;
		}

		/// <summary>
		/// Every property only returns its backing field; there are no setters, so a different
		/// receipt needs a new ReceiptData.
		/// </summary>
		public string AcType => acType_;

		public string AcValue => acValue_;

		public string AcquirerID => acquirerID_;

		public string AcquirerName => acquirerName_;

		public string Aed => aed_;

		public string Aid => aid_;

		public string ApmName => apmName_;

		public string Arc => arc_;

		public string Atc => atc_;

		public string AuthCode => authCode_;

		public string AuthSource => authSource_;

		public string CardBrand => cardBrand_;

		public string CashbackAmount => cashbackAmount_;

		public string Currency => currency_;

		public string CvmType => cvmType_;

		public string EncryptedKsn => encryptedKsn_;

		public string EncryptedPan => encryptedPan_;

		public string ExpiryDate => expiryDate_;

		public string MaskedPAN => maskedPAN_;

		public string MerchantAddress1 => merchantAddress1_;

		public string MerchantAddress2 => merchantAddress2_;

		public string MerchantAddress3 => merchantAddress3_;

		public string MerchantAddress4 => merchantAddress4_;

		public string MerchantID => merchantID_;

		public string MerchantName => merchantName_;

		public string MerchantPhoneNumber => merchantPhoneNumber_;

		public string MerchantRegNumber => merchantRegNumber_;

		public string OfflineDeletedReceipt => offlineDeletedReceipt_;

		public string OfflineDeletedTimeStamp => offlineDeletedTimeStamp_;

		public string PaymentInstrument => paymentInstrument_;

		public string PoiSerialNumber => poiSerialNumber_;

		public string Psn => psn_;

		public string ReceiptCopy => receiptCopy_;

		public string RefNumber => refNumber_;

		public string RejectionReason => rejectionReason_;

		public string SurchargeAmount => surchargeAmount_;

		public string TaxAmount => taxAmount_;

		public string TerminalID => terminalID_;

		public string TipsAmount => tipsAmount_;

		public string TotalAmount => totalAmount_;

		public string TransactionAmount => transactionAmount_;

		public string TransactionResult => transactionResult_;

		public string TransactionResultCode => transactionResultCode_;

		public string TransactionTimeStamp => transactionTimeStamp_;

		public string TransactionType => transactionType_;

		public string Tsi => tsi_;

		public string Tvr => tvr_;

		/// <summary>
		/// Treats the bytes at value + offset as one optional-string slot, with the presence flag
		/// at byte 24 of the slot and the string itself starting at byte 0. For offset 112 the flag
		/// is read at byte 136 of the record, and a zero there yields null rather than an empty
		/// string.
		/// </summary>
		private static unsafe string ReadOptionalString(global::fenlezo.ReceiptData* value, int offset)
		{
			NativeStd.NativeOptionalString* field = (NativeStd.NativeOptionalString*)((byte*)value + offset);
			if (*((byte*)field + 24) == 0)
			{
				return null;
			}
			// The cast reuses the slot's start address as the native string, so the string data
			// must begin at offset 0 of each slot.
			return Module1.ReadUtf8String((NativeStd.NativeString*)field);
		}

		/// <summary>
		/// Reads each field at a multiple of 28 bytes, from receiptCopy at 0 to encryptedKsn at 46
		/// × 28 = 1288, whose flag is read at 1312. A field inserted into the native record would
		/// shift every later offset by 28.
		/// </summary>
		[SpecialName]
		internal static unsafe ReceiptData op_Implicit(global::fenlezo.ReceiptData* value)
		{
			string receiptCopy = ReadOptionalString(value, 0);
			string offlineDeletedReceipt = ReadOptionalString(value, 28);
			string offlineDeletedTimeStamp = ReadOptionalString(value, 56);
			string transactionType = ReadOptionalString(value, 84);
			string merchantName = ReadOptionalString(value, 112);
			string merchantAddress1 = ReadOptionalString(value, 140);
			string merchantAddress2 = ReadOptionalString(value, 168);
			string merchantAddress3 = ReadOptionalString(value, 196);
			string merchantAddress4 = ReadOptionalString(value, 224);
			string merchantPhoneNumber = ReadOptionalString(value, 252);
			string merchantRegNumber = ReadOptionalString(value, 280);
			string transactionTimeStamp = ReadOptionalString(value, 308);
			string currency = ReadOptionalString(value, 336);
			string transactionAmount = ReadOptionalString(value, 364);
			string taxAmount = ReadOptionalString(value, 392);
			string cashbackAmount = ReadOptionalString(value, 420);
			string surchargeAmount = ReadOptionalString(value, 448);
			string tipsAmount = ReadOptionalString(value, 476);
			string totalAmount = ReadOptionalString(value, 504);
			string apmName = ReadOptionalString(value, 532);
			string cvmType = ReadOptionalString(value, 560);
			string cardBrand = ReadOptionalString(value, 588);
			string psn = ReadOptionalString(value, 616);
			string paymentInstrument = ReadOptionalString(value, 644);
			string maskedPAN = ReadOptionalString(value, 672);
			string poiSerialNumber = ReadOptionalString(value, 700);
			string terminalID = ReadOptionalString(value, 728);
			string acquirerName = ReadOptionalString(value, 756);
			string acquirerID = ReadOptionalString(value, 784);
			string merchantID = ReadOptionalString(value, 812);
			string atc = ReadOptionalString(value, 840);
			string aed = ReadOptionalString(value, 868);
			string aid = ReadOptionalString(value, 896);
			string authSource = ReadOptionalString(value, 924);
			string acType = ReadOptionalString(value, 952);
			string acValue = ReadOptionalString(value, 980);
			string arc = ReadOptionalString(value, 1008);
			string authCode = ReadOptionalString(value, 1036);
			string refNumber = ReadOptionalString(value, 1064);
			string tvr = ReadOptionalString(value, 1092);
			string tsi = ReadOptionalString(value, 1120);
			string transactionResult = ReadOptionalString(value, 1148);
			string transactionResultCode = ReadOptionalString(value, 1176);
			string rejectionReason = ReadOptionalString(value, 1204);
			string expiryDate = ReadOptionalString(value, 1232);
			string encryptedPan = ReadOptionalString(value, 1260);
			string encryptedKsn = ReadOptionalString(value, 1288);
			// Arguments follow the same native order as the reads above, which is also the
			// constructor's parameter order.
			ReceiptData result2 = new ReceiptData(receiptCopy, offlineDeletedReceipt, offlineDeletedTimeStamp, transactionType, merchantName, merchantAddress1, merchantAddress2, merchantAddress3, merchantAddress4, merchantPhoneNumber, merchantRegNumber, transactionTimeStamp, currency, transactionAmount, taxAmount, cashbackAmount, surchargeAmount, tipsAmount, totalAmount, apmName, cvmType, cardBrand, psn, paymentInstrument, maskedPAN, poiSerialNumber, terminalID, acquirerName, acquirerID, merchantID, atc, aed, aid, authSource, acType, acValue, arc, authCode, refNumber, tvr, tsi, transactionResult, transactionResultCode, rejectionReason, expiryDate, encryptedPan, encryptedKsn);
			return result2;
		}
	}
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed partial class OptionalReceiptData : IOptionalReceiptData
	{
		/// <summary>
		/// Conversions from ReceiptData and ReceiptData? fill a temporary instance and return its
		/// copy; a null ReceiptData? gives an instance whose has_value is false, not a null
		/// reference.
		/// </summary>
		public static implicit operator OptionalReceiptData(ReceiptData value)
		{
			OptionalReceiptData optionalReceiptData = new OptionalReceiptData();
			optionalReceiptData.set_value(value);
			return new OptionalReceiptData(optionalReceiptData);
		}

		public static implicit operator OptionalReceiptData(ReceiptData? value)
		{
			OptionalReceiptData optionalReceiptData = new OptionalReceiptData();
			if (value != null)
			{
				ReceiptData value2 = value.Value;
				optionalReceiptData.set_value(value2);
			}
			return new OptionalReceiptData(optionalReceiptData);
		}

		/// <summary>
		/// Returns null for an empty wrapper; otherwise get_value unboxes a copy of the stored
		/// struct.
		/// </summary>
		public static implicit operator ReceiptData?(OptionalReceiptData value)
		{
			if (value.has_value())
			{
				return value.get_value();
			}
			return default(ReceiptData?);
		}

/// <summary>
/// Unboxing and storing the struct again creates a separate box, so the copy does not share storage
/// with orig; the strings inside are still the same references.
/// </summary>
public OptionalReceiptData(OptionalReceiptData orig)
		{
			// get_value is called only after has_value is checked, so copying an empty instance
			// leaves the field null.
			if (orig.has_value())
			{
				ReceiptData value = orig.get_value();
				value_ = value;
			}
			has_value_ = orig.has_value();
		}

		public OptionalReceiptData()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		/// <summary>
		/// Requires has_value to be true; an empty instance holds null, and unboxing it to
		/// ReceiptData throws NullReferenceException.
		/// </summary>
		public ReceiptData get_value()
		{ 
			return (ReceiptData)(object)value_;
		}

		/// <summary>
		/// Assigns through ref, so the caller's variable receives the instance built from the
		/// native optional.
		/// </summary>
		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalReceiptData result, NativeStd.OptionalReceiptData2* value)
		{
			result = new OptionalReceiptData(value);
		}

		/// <summary>
		/// Holds the boxed ReceiptData, or null while has_value_ is false.
		/// </summary>
		ValueType value_;

		bool has_value_;
	}
	/// <summary>
	/// Typed counterpart to ReceiptData with a single field, the authorization method. CvmType is
	/// null, not an empty wrapper, when the native record marks it absent, so callers check for
	/// null before calling has_value.
	/// </summary>
	[ComVisible(true)]
	public struct ReceiptDataTyped
	{
		private OptionalAuthorizationMethod cvmType_;

		public ReceiptDataTyped(OptionalAuthorizationMethod cvmType)
		{
			cvmType_ = cvmType;
		}

		public OptionalAuthorizationMethod CvmType => cvmType_;

		[SpecialName]
		internal static unsafe ReceiptDataTyped op_Implicit(global::fenlezo.ReceiptDataTyped* value)
		{
			// The byte at offset 4 is the presence flag; when it is nonzero the same pointer is
			// read as the method buffer starting at offset 0, and when it is 0 cvmType_ becomes
			// null.
			OptionalAuthorizationMethod optionalAuthorizationMethod = ((*((byte*)value + 4) != 0) ? new OptionalAuthorizationMethod((NativeStd.AuthorizationMethodBuffer*)value) : null);
			// Starts from default and sets the private field directly instead of calling the
			// constructor; both give the same result.
			ReceiptDataTyped result = default(ReceiptDataTyped);
			result.cvmType_ = optionalAuthorizationMethod;
			return result;
		}
	}
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed partial class OptionalReceiptDataTyped : IOptionalReceiptDataTyped
	{
		/// <summary>
		/// Follows the OptionalReceiptData pattern: each conversion in builds a temporary and
		/// returns its copy, and a null ReceiptDataTyped? gives an empty instance.
		/// </summary>
		public static implicit operator OptionalReceiptDataTyped(ReceiptDataTyped value)
		{
			OptionalReceiptDataTyped optionalReceiptDataTyped = new OptionalReceiptDataTyped();
			optionalReceiptDataTyped.set_value(value);
			return new OptionalReceiptDataTyped(optionalReceiptDataTyped);
		}

		public static implicit operator OptionalReceiptDataTyped(ReceiptDataTyped? value)
		{
			OptionalReceiptDataTyped optionalReceiptDataTyped = new OptionalReceiptDataTyped();
			if (value != null)
			{
				ReceiptDataTyped value2 = value.Value;
				optionalReceiptDataTyped.set_value(value2);
			}
			return new OptionalReceiptDataTyped(optionalReceiptDataTyped);
		}

		/// <summary>
		/// Returns null when empty; value itself must be non-null, since has_value is called on it.
		/// </summary>
		public static implicit operator ReceiptDataTyped?(OptionalReceiptDataTyped value)
		{
			if (value.has_value())
			{
				return value.get_value();
			}
			return default(ReceiptDataTyped?);
		}

/// <summary>
/// Reads get_value only when orig has a value, so copying an empty instance leaves value_ null. The
/// copy is a new box, but its CvmType still refers to the same OptionalAuthorizationMethod object.
/// </summary>
public OptionalReceiptDataTyped(OptionalReceiptDataTyped orig)
		{
			if (orig.has_value())
			{
				ReceiptDataTyped value = orig.get_value();
				value_ = value;
			}
			has_value_ = orig.has_value();
		}

		public OptionalReceiptDataTyped()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		/// <summary>
		/// Valid only when has_value is true; unboxing the null field of an empty instance throws.
		/// </summary>
		public ReceiptDataTyped get_value()
		{ 
			return (ReceiptDataTyped)(object)value_;
		}

		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalReceiptDataTyped result, NativeStd.OptionalReceiptDataTyped2* value)
		{
			// Builds the result from the native optional and stores it in the caller's variable.
			result = new OptionalReceiptDataTyped(value);
		}

		/// <summary>
		/// Boxed ReceiptDataTyped, or null while has_value_ is false.
		/// </summary>
		ValueType value_;

		bool has_value_;
	}
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed partial class OptionalReceiptSection : IOptionalReceiptSection
	{
		/// <summary>
		/// Wraps an optional ReceiptSection enum; conversions in pass through the copy constructor,
		/// so the returned instance owns its own boxed value.
		/// </summary>
		public static implicit operator OptionalReceiptSection(ReceiptSection value)
		{
			OptionalReceiptSection optionalReceiptSection = new OptionalReceiptSection();
			optionalReceiptSection.set_value(value);
			return new OptionalReceiptSection(optionalReceiptSection);
		}

		public static implicit operator OptionalReceiptSection(ReceiptSection? value)
		{
			OptionalReceiptSection optionalReceiptSection = new OptionalReceiptSection();
			if (value != null)
			{
				optionalReceiptSection.set_value(value.Value);
			}
			return new OptionalReceiptSection(optionalReceiptSection);
		}

		/// <summary>
		/// Returns null for an empty instance; the wrapper passed in must not itself be null.
		/// </summary>
		public static implicit operator ReceiptSection?(OptionalReceiptSection value)
		{
			if (value.has_value())
			{
				return value.get_value();
			}
			return default(ReceiptSection?);
		}

public OptionalReceiptSection(OptionalReceiptSection orig)
		{
			// The copy reads get_value only when a value is present, which casts the stored field
			// back to the enum before re-boxing it.
			value_ = orig.has_value() ? (Enum)orig.get_value() : null;
			has_value_ = orig.has_value();
		}

		public OptionalReceiptSection()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		/// <summary>
		/// Precondition: has_value is true, since an empty instance stores null and the unbox would
		/// throw.
		/// </summary>
		public ReceiptSection get_value()
		{ 
			return (ReceiptSection)(object)value_;
		}

		public void set_value(ReceiptSection value)
		{
			value_ = (Enum)(object)value;
			has_value_ = true;
		}

		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalReceiptSection result, NativeStd.OptionalReceiptSection4* value)
		{
			result = new OptionalReceiptSection(value);
		}

		/// <summary>
		/// Writes the enum's int value at offset 0 and 1 at offset 4, or only 0 at offset 4 when
		/// empty. For a member whose numeric value is 2, the first four bytes become 2 and byte 4
		/// becomes 1.
		/// </summary>
		[SpecialName]
		internal static unsafe NativeStd.OptionalReceiptSection4* op_Implicit(NativeStd.OptionalReceiptSection4* native, OptionalReceiptSection value)
		{
			if (value.has_value())
			{
				*(int*)native = (int)value.get_value();
				*((sbyte*)native + 4) = 1;
				return native;
			}
			*((sbyte*)native + 4) = 0;
			return native;
		}

		/// <summary>
		/// Boxed ReceiptSection, or null while has_value_ is false.
		/// </summary>
		Enum value_;

		bool has_value_;
	}
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public sealed partial class OptionalReceiptType : IOptionalReceiptType
	{
		/// <summary>
		/// Same shape as OptionalReceiptSection for ReceiptType: a temporary is filled by set_value
		/// and then copied.
		/// </summary>
		public static implicit operator OptionalReceiptType(ReceiptType value)
		{
			OptionalReceiptType optionalReceiptType = new OptionalReceiptType();
			optionalReceiptType.set_value(value);
			return new OptionalReceiptType(optionalReceiptType);
		}

		public static implicit operator OptionalReceiptType(ReceiptType? value)
		{
			OptionalReceiptType optionalReceiptType = new OptionalReceiptType();
			if (value != null)
			{
				optionalReceiptType.set_value(value.Value);
			}
			return new OptionalReceiptType(optionalReceiptType);
		}

		/// <summary>
		/// Gives null when no value is set; otherwise the stored enum.
		/// </summary>
		public static implicit operator ReceiptType?(OptionalReceiptType value)
		{
			if (value.has_value())
			{
				return value.get_value();
			}
			return default(ReceiptType?);
		}

/// <summary>
/// Calls get_value only when a value is present, leaving value_ null for an empty source.
/// </summary>
public OptionalReceiptType(OptionalReceiptType orig)
		{
			value_ = orig.has_value() ? (Enum)orig.get_value() : null;
			has_value_ = orig.has_value();
		}

		public OptionalReceiptType()
		{
			value_ = null;
			has_value_ = false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool has_value()
		{
			return has_value_;
		}

		/// <summary>
		/// Requires has_value to be true; an empty instance holds null, and the unbox would throw.
		/// </summary>
		public ReceiptType get_value()
		{ 
			return (ReceiptType)(object)value_;
		}

		/// <summary>
		/// Boxes the enum and marks the wrapper present; a later call replaces the earlier value.
		/// </summary>
		public void set_value(ReceiptType value)
		{
			value_ = (Enum)(object)value;
			has_value_ = true;
		}

		[SpecialName]
		internal static unsafe void op_Implicit(ref OptionalReceiptType result, NativeStd.NativeReceiptTypeOptional* value)
		{
			result = new OptionalReceiptType(value);
		}

		/// <summary>
		/// Uses the same buffer layout as the other enum writers: int at offset 0, presence byte at
		/// offset 4. The caller owns the buffer and gets the same pointer back.
		/// </summary>
		[SpecialName]
		internal static unsafe NativeStd.NativeReceiptTypeOptional* op_Implicit(NativeStd.NativeReceiptTypeOptional* native, OptionalReceiptType value)
		{
			if (value.has_value())
			{
				*(int*)native = (int)value.get_value();
				*((sbyte*)native + 4) = 1;
				return native;
			}
			*((sbyte*)native + 4) = 0;
			return native;
		}

		/// <summary>
		/// Boxed ReceiptType, or null while has_value_ is false.
		/// </summary>
		Enum value_;

		bool has_value_;
	}
	/// <summary>
	/// Managed receipt object with no members of its own; disposal, finalization and Equals are
	/// inherited from NativeWrapper.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class Receipt : NativeWrapper, IReceipt
	{
		/// <summary>
		/// Hands an existing Receipt to the base constructor.
		/// </summary>
		internal Receipt(global::FenleZo.Receipt windows_value)
			: base(windows_value)
		{
		}

		/// <summary>
		/// Hands a raw native handle pointer to the base constructor.
		/// </summary>
		internal unsafe Receipt(NativeStd.NativeHandle17* psdk_value)
			: base(psdk_value)
		{
		}
	}
}
