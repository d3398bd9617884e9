/*
 * Holds one stored document record (its payload bytes, accounting fields, approval state, flag
 * bytes and user-defined fields) and converts it to and from the custom binary stream format.
 * saveFields writes a row id, a 64-bit presence mask and _Flags, then only the fields whose mask
 * bits are set. loadFields must read them back in exactly the same order. Both sides keep the last
 * processed Document in clientParm, so a few fields are sent only when they differ from the
 * previous row. Version turns a client API version into a save version from 7 to 16, and higher
 * save versions enable more fields. User fields live either as raw bytes in _CustomFields or as a
 * decoded row in userFields, and the accessors convert lazily between the two.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using static Torlatec.Script.parser;
namespace Torlatec.DataModel
{
	public class Document : ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity
	{
		/// <summary>
		/// Used in saveFields as the lowest save version that writes _Url.
		/// </summary>
		public const int FixedFolders = 10;
		/// <summary>
		/// Returned by ClassId and also used as the user field table id when definitions and
		/// indexes are looked up for _CompanyId.
		/// </summary>
		public const int CLASSID = 66;

		/// <summary>
		/// Travels only as mask bit 0x10000000, with no payload, and loadFields sets it from that
		/// bit.
		/// </summary>
		public bool _InJournal;
		/// <summary>
		/// Decoded user field row; null until UserField decodes _CustomFields or SetUserFields
		/// supplies values, and when non-null it takes precedence over _CustomFields.
		/// </summary>
		private TableFieldDataRow userFields;
		private int _CompanyId;
		/// <summary>
		/// Zero means no row id has been assigned yet; Equals, the 0x40 data check in saveFields
		/// and SelectRowId all treat zero specially.
		/// </summary>
		protected internal int _RowId;
		public int _Uid;
		public string _Invoice;
		public int _Voucher;
		public int _JournalPostedId;
		public int _PurchaseNumber;
		public DateTime _Created;
		public DateTime _DocumentDate;
		public DateTime _PostingDate;
		public DateTime _PayDate;
		public DateTime _Approved1Date;
		public DateTime _Approved2Date;
		public DateTime _DueDate;
		/// <summary>
		/// Bits 1 attached, 2 zipped, 4 in envelope, 8 envelope, 16 on hold; the whole byte is
		/// written right after the mask and restored as a whole.
		/// </summary>
		private byte _Flags;
		/// <summary>
		/// Bits 1 approved, 2 second approval, 4 sent to scanner, 8 no compress, 16 scan document;
		/// never written as a byte, only expressed through mask bits in saveFields.
		/// </summary>
		private byte _Flags2;
		public FileextensionsTypes _Fileextension;
		public ContentTypes _Content;
		public byte _Currency;
		public double _Amount;
		public double _Qty;
		public double _EnteredVatAmount;
		public string _Text;
		public string _TransType;
		public string _CreditorAccount;
		public string _CostAccount;
		public string _PayAccount;
		public string _PrCategory;
		public string _Project;
		public string _WorkSpace;
		public string _PostingInstruction;
		public string _Reference;
		public string _FromEmail;
		public short _ViewInFolder;
		public string _Vat;
		public string _VatOperation;
		public string _Dim1;
		public string _Dim2;
		public string _Dim3;
		public string _Dim4;
		public string _Dim5;
		public string _Payment;
		public string _UserName;
		public string _Url;
		public string _UserLogidId;
		public string _Approver1;
		public string _Approver2;
		public string _Split;
		public DateTime _SplitFromDate;
		public DateTime _SplitToDate;
		public PaymentTypes _PaymentMethod;
		public string _PaymentId;
		public int _SizeKB;
		private byte[] _OffsetAccountList;
		/// <summary>
		/// Raw serialized user field bytes; cleared when UserField decodes them into userFields.
		/// </summary>
		private byte[] _CustomFields;
		/// <summary>
		/// The _Data array reference as last read by loadFields; saveFields compares references,
		/// not contents, to decide whether to resend _Data.
		/// </summary>
		public byte[] _LoadedData;
		public byte[] _Data;

		public Document()
		{
		}

		/// <summary>
		/// Copies only row id, text, file extension and content type from the envelope; _Data and
		/// every other field keep their defaults.
		/// </summary>
		public Document(DocumentEnvelope Docref)
		{
			_RowId = Docref.RowId;
			_Text = Docref._Text;
			_Fileextension = Docref._Fileextension;
			_Content = Docref._Content;
		}

		/// <summary>
		/// A null master leaves the company id unchanged; unlike the CompanyId setter, this
		/// overwrites a nonzero value.
		/// </summary>
		public void SetMaster(TorlatecBaseEntity MasterEntity)
		{
			if (MasterEntity != null)
				_CompanyId = MasterEntity.CompanyId;
		}

		/// <summary>
		/// Returns null unless the envelope flag (bit 8 of _Flags) is set and _Data exists;
		/// otherwise _Data is decoded as a serialized DocumentEnvelope array for this company.
		/// </summary>
		public DocumentEnvelope[] GetEnvelopeContent()
		{
			if (!_Envelope || _Data == null)
				return null;
			var reader = StreamingManagerReuse.Create(_Data, CompanyId);
			var envelopes = (DocumentEnvelope[])reader.ToArray(typeof(DocumentEnvelope));
			reader.Release();
			return envelopes;
		}

		/// <summary>
		/// Each flag setter masks its bit out and ORs it back in; for example _Flags 0x03 with
		/// _OnHold set true gives (0x03 &amp; ~16) | 16 = 0x13, and setting false returns 0x03.
		/// </summary>
		public bool _OnHold
		{
			get { return (_Flags & 16) != 0; }
			set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); }
		}

		public bool _Approved
		{
			get { return (_Flags2 & 1) != 0; }
			set { _Flags2 = (byte)((_Flags2 & ~1) | (value ? 1 : 0)); }
		}

		public bool _Approved2
		{
			get { return (_Flags2 & 2) != 0; }
			set { _Flags2 = (byte)((_Flags2 & ~2) | (value ? 2 : 0)); }
		}

		public bool _SentToBilagscan
		{
			get { return (_Flags2 & 4) != 0; }
			set { _Flags2 = (byte)((_Flags2 & ~4) | (value ? 4 : 0)); }
		}

		/// <summary>
		/// Alias of the bit-4 flag of _Flags2; both names read and write the same bit.
		/// </summary>
		public bool _SentToScanner
		{
			get { return _SentToBilagscan; }
			set { _SentToBilagscan = value; }
		}

		public bool _NoCompress
		{
			get { return (_Flags2 & 8) != 0; }
			set { _Flags2 = (byte)((_Flags2 & ~8) | (value ? 8 : 0)); }
		}

		public bool _ScanDoc
		{
			get { return (_Flags2 & 16) != 0; }
			set { _Flags2 = (byte)((_Flags2 & ~16) | (value ? 16 : 0)); }
		}

		/// <summary>
		/// If either side has a nonzero _RowId, the two are equal when their row ids match; when
		/// both are zero, only the same instance is equal, and null or a non-Document gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as Document;
			if (other != null && (other._RowId != 0 || _RowId != 0))
				return _RowId == other._RowId;
			return ReferenceEquals(this, other);
		}

		/// <summary>
		/// Consistent with Equals: equal documents share _RowId, while unsaved documents all hash
		/// to 0 and are then told apart by reference.
		/// </summary>
		public override int GetHashCode() { return _RowId; }

		public Type BaseEntityType() { return typeof(Document); }

		/// <summary>
		/// For example client version 90 fails the 94 and 92 tests, passes the 84 test and gets 14;
		/// anything below 67 gets 7, the lowest version loadFields accepts.
		/// </summary>
		public int Version(int ClientAPIVersion)
		{
			if (ClientAPIVersion >= 94) return 16;
			if (ClientAPIVersion >= 92) return 15;
			if (ClientAPIVersion >= 84) return 14;
			if (ClientAPIVersion >= 83) return 13;
			if (ClientAPIVersion >= 82) return 12;
			if (ClientAPIVersion >= 77) return 11;
			if (ClientAPIVersion >= 74) return 10;
			if (ClientAPIVersion >= 73) return 9;
			if (ClientAPIVersion >= 67) return 8;
			return 7;
		}

		public int ClassId() { return CLASSID; }

		public bool _HasOffsetAccounts { get { return _OffsetAccountList != null; } }

		/// <summary>
		/// Decodes the stored bytes as an array of the given type, always with client version 94,
		/// the value at which Version returns 16; returns null when nothing is stored.
		/// </summary>
		public GLOffsetAccountLine[] GetOffsetAccount(Type type)
		{
			if (_OffsetAccountList == null)
				return null;
			return (GLOffsetAccountLine[])StreamingManager.ToArray(type, _OffsetAccountList, 94, _CompanyId);
		}

		/// <summary>
		/// Null clears the stored list; otherwise the writer is created with the current
		/// _CompanyId, so a document still at company 0 serializes with 0.
		/// </summary>
		public void SetOffsetAccount(IEnumerable<GLOffsetAccountLine> OffsetAccounts)
		{
			if (OffsetAccounts == null)
			{
				_OffsetAccountList = null;
				return;
			}
			var writer = StreamingManagerReuse.Create(_CompanyId);
			writer.ToStream((IEnumerable<TorlatecStreamableEntity>)OffsetAccounts, false);
			_OffsetAccountList = writer.ToByteArrayAndExit(0);
		}

		/// <summary>
		/// Returns Guid.Empty when i or x is 0; otherwise each input is XOR-mixed with a fixed
		/// constant, three of them multiplied by i, and packed by _getGuid, so equal inputs always
		/// give the same Guid.
		/// </summary>
		public static Guid GetGuid(int x, int i, int y, int z)
		{
			if (i == 0 || x == 0)
				return Guid.Empty;
			int part1 = i ^ 1991589412;
			int part2 = (x * 7) ^ (595976623 * i);
			int part3 = y ^ (472074567 * i);
			int part4 = z ^ (1373870361 * i);
			return _getGuid(part1, part2, part3, part4);
		}

		/// <summary>
		/// Packs 16 bytes: i1 is the first 32-bit field, i2 splits into its low and high 16 bits,
		/// and i3 and i4 each give four bytes low byte first; for example i2 = 0x00020003 yields
		/// fields 3 and 2.
		/// </summary>
		public static Guid _getGuid(int i1, int i2, int i3, int i4)
		{
			return new Guid((uint)i1, (ushort)i2, (ushort)(i2 >> 16),
				(byte)i3, (byte)(i3 >> 8), (byte)(i3 >> 16), (byte)(i3 >> 24),
				(byte)i4, (byte)(i4 >> 8), (byte)(i4 >> 16), (byte)(i4 >> 24));
		}

		/// <summary>
		/// The write order below is fixed and must match loadFields exactly; it does not follow bit
		/// order (0x100000 is written before 0x20000), so a new field needs a new bit, a matching
		/// read at the same position and usually a SaveVersion gate.
		/// </summary>
		public void saveFields(CustomWriter w, int SaveVersion)
		{
			long mask = 0L;
			// prev is the document written just before on this writer; clientParm is set to this
			// at the end, so a sequence of documents is delta-coded against each predecessor.
			var prev = w.clientParm as Document;
			if (prev != null)
			{
				// These fields are written only when they differ from prev, and loadFields copies
				// them from its own prev when the bit is missing, so writer and reader must
				// process the same document sequence.
				if (_Uid != prev._Uid) mask |= 0x1L;
				if (_Created != prev._Created) mask |= 0x2L;
				if (_Content != prev._Content) mask |= 0x4L;
				if (_Fileextension != prev._Fileextension) mask |= 0x8L;
				if (_CreditorAccount != prev._CreditorAccount) mask |= 0x80L;
				if (_Approver1 != prev._Approver1 || _Approver2 != prev._Approver2) mask |= 0x10000L;
				if (_FromEmail != prev._FromEmail && SaveVersion >= 14) mask |= 0x200000000L;
			}
			else
			{
				// First document on this writer, so all delta fields are sent; a first document
				// with text and a nonzero amount gets 0x1008F | 0x10 | 0x20 = 0x100BF.
				mask = 0x1L | 0x2L | 0x4L | 0x8L | 0x80L | 0x10000L;
				if (_FromEmail != null && SaveVersion >= 14) mask |= 0x200000000L;
			}

			// From here most bits are set only for a non-default value, and the matching
			// loadFields branch resets the field to null, 0 or MinValue when the bit is absent.
			if (_Text != null) mask |= 0x10L;
			if (Streaming.GetValueOrDefault(_Amount) != 0d) mask |= 0x20L;
			// _Data is written for internal writers, for new rows (_RowId 0) or when the array
			// reference differs from the last loaded one; an array changed in place keeps its
			// reference and does not set the bit.
			if (_Data != null && (w.InternalUse || _RowId == 0 || _Data != _LoadedData)) mask |= 0x40L;
			if (Util.HasValue(Streaming.GetValueOrDefault(_DocumentDate))) mask |= 0x100L;
			if (_Invoice != null) mask |= 0x200L;
			// Bit 0x400 carries posting date, voucher and journal posted id together;
			// _JournalPostedId alone does not set it.
			if (_Voucher != 0 || Util.HasValue(_PostingDate)) mask |= 0x400L;
			// Boolean flags such as this one are encoded only as mask bits and add no payload
			// bytes.
			if (_Approved) mask |= 0x800L;
			if (_CostAccount != null || _Vat != null) mask |= 0x1000L;
			if (_PayAccount != null || Util.HasValue(Streaming.GetValueOrDefault(_PayDate))) mask |= 0x2000L;
			if (_TransType != null) mask |= 0x4000L;
			if (_Dim1 != null || _Dim2 != null || _Dim3 != null || _Dim4 != null || _Dim5 != null) mask |= 0x8000L;
			if (_PaymentId != null) mask |= 0x20000L;
			if ((byte)_PaymentMethod != 0) mask |= 0x40000L;
			if (_Approved2) mask |= 0x80000L;
			if (_PostingInstruction != null) mask |= 0x100000L;
			if (_Project != null) mask |= 0x200000L;
			if (_PrCategory != null) mask |= 0x400000L;
			// With an older SaveVersion a gated field is simply left out of the mask, so it loads
			// as its default.
			if (Streaming.GetValueOrDefault(_PurchaseNumber) != 0 && SaveVersion >= 7) mask |= 0x800000L;
			if (_OffsetAccountList != null && SaveVersion >= 8) mask |= 0x1000000L;
			if (Streaming.GetValueOrDefault(_Qty) != 0d && SaveVersion >= 9) mask |= 0x2000000L;
			if (_Url != null && SaveVersion >= FixedFolders) mask |= 0x4000000L;
			if (_SentToBilagscan) mask |= 0x8000000L;
			if (_InJournal) mask |= 0x10000000L;
			if (_Reference != null && SaveVersion >= 12) mask |= 0x20000000L;
			// Fields added at version 13 or later; the inner checks raise the threshold to 14, 15
			// or 16 for newer fields.
			if (SaveVersion >= 13)
			{
				if (Streaming.GetValueOrDefault(_ViewInFolder) != 0) mask |= 0x40000000L;
				if (Util.HasValue(Streaming.GetValueOrDefault(_Approved1Date))) mask |= 0x80000000L;
				if (Util.HasValue(Streaming.GetValueOrDefault(_Approved2Date))) mask |= 0x100000000L;
				if ((_Split != null || Util.HasValue(Streaming.GetValueOrDefault(_SplitToDate))) && SaveVersion >= 14) mask |= 0x400000000L;
				if (Streaming.GetValueOrDefault(_EnteredVatAmount) != 0d && SaveVersion >= 14) mask |= 0x800000000L;
				if (_WorkSpace != null && SaveVersion >= 15) mask |= 0x2000000000L;
				if (Util.HasValue(Streaming.GetValueOrDefault(_DueDate)) && SaveVersion >= 16) mask |= 0x8000000000L;
				if (_Payment != null && SaveVersion >= 16) mask |= 0x10000000000L;
			}
			if (_NoCompress) mask |= 0x1000000000L;
			if (_ScanDoc) mask |= 0x4000000000L;

			// The header of row id, mask and the whole _Flags byte is always written, so _Flags
			// bits need no mask bits.
			w.writeNum(_RowId);
			w.writeNum(mask);
			w.writeByte(_Flags);
			if ((mask & 0x1L) != 0)
			{
				w.writeNum(_Uid);
				w.write(_UserName);
				w.write(_UserLogidId);
			}
			if ((mask & 0x2L) != 0)
				StreamingManager.writeSmallDateTime(_Created, w);
			if ((mask & 0x4L) != 0)
				w.writeByte((byte)_Content);
			if ((mask & 0x8L) != 0)
				w.writeByte((byte)_Fileextension);
			if ((mask & 0x10L) != 0)
				w.writeNotNullStr(_Text);
			if ((mask & 0x20L) != 0)
			{
				Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w);
				w.writeByte(Streaming.GetValueOrDefault(_Currency));
			}
			if ((mask & 0x100L) != 0)
				Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DocumentDate), w);
			if ((mask & 0x200L) != 0)
			{
				// From version 14 the invoice is a string; older versions store only the
				// NumberConvert.GetOnlyNumbers value as a number, which loadFields turns back into
				// a string.
				if (SaveVersion >= 14)
					w.writeNotNullStr(_Invoice);
				else
					w.writeNum(NumberConvert.GetOnlyNumbers(_Invoice));
			}
			if ((mask & 0x400L) != 0)
			{
				Streaming.writeSmallDate(_PostingDate, w);
				w.writeNum(_Voucher);
				w.writeNum(_JournalPostedId);
			}
			if ((mask & 0x100000L) != 0)
				w.writeNotNullStr(_PostingInstruction);
			if ((mask & 0x20000L) != 0)
				w.writeNotNullStr(_PaymentId);
			if ((mask & 0x800000L) != 0)
				w.writeNum(Streaming.GetValueOrDefault(_PurchaseNumber));
			if ((mask & 0x2000000L) != 0)
				Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w);
			if ((mask & 0x200000000L) != 0)
				w.write(_FromEmail);
			if ((mask & 0x800000000L) != 0)
				Streaming.writeMoney(Streaming.GetValueOrDefault(_EnteredVatAmount), w);
			if ((mask & 0x40000L) != 0)
				w.writeByte((byte)_PaymentMethod);
			if ((mask & 0x1000L) != 0)
			{
				Streaming.writeString(_CostAccount, w);
				Streaming.writeString(_Vat, w);
				Streaming.writeString(_VatOperation, w);
			}
			if ((mask & 0x2000L) != 0)
			{
				Streaming.writeString(_PayAccount, w);
				Streaming.writeSmallDate(_PayDate, w);
			}
			if ((mask & 0x4000L) != 0)
				Streaming.writeString(_TransType, w);
			if ((mask & 0x8000L) != 0)
			{
				Streaming.writeString(_Dim1, w);
				Streaming.writeString(_Dim2, w);
				Streaming.writeString(_Dim3, w);
				Streaming.writeString(_Dim4, w);
				Streaming.writeString(_Dim5, w);
			}
			if ((mask & 0x80L) != 0)
				Streaming.writeString(_CreditorAccount, w);
			if ((mask & 0x10000L) != 0)
			{
				Streaming.writeString(_Approver1, w);
				Streaming.writeString(_Approver2, w);
			}
			if ((mask & 0x200000L) != 0)
				w.writeNotNullStr(_Project);
			if ((mask & 0x400000L) != 0)
				w.writeNotNullStr(_PrCategory);
			if ((mask & 0x2000000000L) != 0)
				w.writeNotNullStr(_WorkSpace);
			if ((mask & 0x10000000000L) != 0)
				w.writeNotNullStr(_Payment);
			if ((mask & 0x400000000L) != 0)
			{
				Streaming.writeString(_Split, w);
				Streaming.writeSmallDate(_SplitFromDate, w);
				Streaming.writeSmallDate(_SplitToDate, w);
			}
			if ((mask & 0x40L) != 0)
				StreamingManager.writeBytes(_Data, (Unistream)w);
			if ((mask & 0x1000000L) != 0)
				Streaming.writeBytes(_OffsetAccountList, w);
			// _SizeKB is written from version 9 regardless of the mask, cast to short, and read
			// back under the same version check.
			if (SaveVersion >= 9)
				StreamingManager.writeShortId((short)_SizeKB, w);
			if ((mask & 0x4000000L) != 0)
				w.writeNotNullStr(_Url);
			if ((mask & 0x20000000L) != 0)
				w.writeNotNullStr(_Reference);
			if ((mask & 0x8000000000L) != 0)
				Streaming.writeSmallDate(Streaming.GetValueOrDefault(_DueDate), w);
			if ((mask & 0x40000000L) != 0)
				StreamingManager.writeShortId(Streaming.GetValueOrDefault(_ViewInFolder), w);
			if ((mask & 0x80000000L) != 0)
				Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_Approved1Date), w);
			if ((mask & 0x100000000L) != 0)
				Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_Approved2Date), w);

			// Remember this document for the next one's delta coding, and record the writer's
			// company id before UserFieldDef below looks up definitions with it.
			w.clientParm = this;
			_CompanyId = w.CompanyId;
			// From version 11 the user fields are written as freshly packed bytes from the decoded
			// row, or, when no row is cached or packing yields null, as the raw _CustomFields
			// bytes.
			var packed = SaveVersion >= 11 ? userFields?.PackFieldsInStreamingManager(UserFieldDef()) : null;
			if (packed != null)
			{
				w.writeBytes((Unistream)packed);
				// The packed stream is released once copied into w, and the early return keeps the
				// raw bytes from being written as well.
				packed.Release();
				return;
			}
			if (SaveVersion >= 11)
				Streaming.writeBytes(_CustomFields, w);
		}

		/// <summary>
		/// Reads a record in the same order saveFields wrote it; delta-coded fields are copied from
		/// prev when their bit is absent, and most others reset to defaults.
		/// </summary>
		public void loadFields(CustomReader r, int SavedWithVersion)
		{
			// Only versions 7 to 16 are understood; any other version goes to
			// VersionException.Exit.
			if (SavedWithVersion < 7 || SavedWithVersion > 16)
				VersionException.Exit(this, SavedWithVersion);

			// For the first record on a reader clientParm is not a Document, so missing delta
			// fields keep this instance's current values.
			var prev = r.clientParm as Document ?? this;
			_CompanyId = r.CompanyId;
			_RowId = (int)r.readNum();
			long mask = r.readNum();
			_Flags = r.readByte();

			if ((mask & 0x1L) != 0)
			{
				_Uid = (int)r.readNum();
				_UserName = r.readString(_UserName);
				_UserLogidId = r.readString(_UserLogidId);
			}
			else
			{
				_Uid = prev._Uid;
				_UserName = prev._UserName;
				_UserLogidId = prev._UserLogidId;
			}

			_Created = (mask & 0x2L) != 0 ? StreamingManager.readSmallDateTime(r) : prev._Created;
			_Content = (mask & 0x4L) != 0 ? (ContentTypes)r.readByte() : prev._Content;
			_Fileextension = (mask & 0x8L) != 0 ? (FileextensionsTypes)r.readByte() : prev._Fileextension;
			// Text is not delta-coded, so a missing bit means null.
			_Text = (mask & 0x10L) != 0 ? Streaming.readStringClientOrg(r, _Text, 80) : null;

			if ((mask & 0x20L) != 0)
			{
				_Amount = Streaming.readMoney(r);
				// The currency byte is stored only together with a nonzero amount, so without the
				// amount it loads as 0.
				_Currency = Streaming.readByteNull(r);
			}
			else
			{
				_Amount = 0d;
				_Currency = 0;
			}

			_DocumentDate = (mask & 0x100L) != 0 ? Streaming.readSmallDateNull(r) : DateTime.MinValue;

			if ((mask & 0x200L) != 0)
			{
				if (SavedWithVersion >= 14)
					_Invoice = Streaming.readStringClientOrg(r, _Invoice, 40);
				else
					_Invoice = NumberConvert.ToStringNull(r.readNum());
			}
			else
				_Invoice = null;

			if ((mask & 0x400L) != 0)
			{
				_PostingDate = Streaming.readSmallDate(r);
				_Voucher = (int)r.readNum();
				_JournalPostedId = (int)r.readNum();
			}
			else
			{
				_PostingDate = DateTime.MinValue;
				_Voucher = 0;
				_JournalPostedId = 0;
			}

			// These booleans are rebuilt from mask bits alone through the _Flags2 setters.
			_Approved = (mask & 0x800L) != 0;
			_Approved2 = (mask & 0x80000L) != 0;
			_SentToBilagscan = (mask & 0x8000000L) != 0;
			_InJournal = (mask & 0x10000000L) != 0;

			_PostingInstruction = (mask & 0x100000L) != 0 ? Streaming.readStringClientOrg(r, _PostingInstruction, 4000) : null;
			_PaymentId = (mask & 0x20000L) != 0 ? Streaming.readStringClientOrg(r, _PaymentId, 50) : null;
			_PurchaseNumber = (mask & 0x800000L) != 0 ? (int)r.readNum() : 0;
			_Qty = (mask & 0x2000000L) != 0 ? Streaming.readMoney32(r) : 0d;
			_FromEmail = (mask & 0x200000000L) != 0 ? Streaming.readStringClientOrg(r, _FromEmail, 60) : prev._FromEmail;
			_EnteredVatAmount = (mask & 0x800000000L) != 0 ? Streaming.readMoney32(r) : 0d;
			_PaymentMethod = (mask & 0x40000L) != 0 ? (PaymentTypes)r.readByte() : PaymentTypes.VendorBankAccount;

			if ((mask & 0x1000L) != 0)
			{
				_CostAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
				_Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
				_VatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType));
			}
			else
				_CostAccount = _Vat = _VatOperation = null;

			if ((mask & 0x2000L) != 0)
			{
				_PayAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
				_PayDate = Streaming.readSmallDate(r);
			}
			else
			{
				_PayAccount = null;
				_PayDate = DateTime.MinValue;
			}

			_TransType = (mask & 0x4000L) != 0 ? Streaming.ReadKeyStr(r, typeof(GLTransType)) : null;

			if ((mask & 0x8000L) != 0)
			{
				_Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
				_Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
				_Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
				_Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
				_Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
			}
			else
				_Dim1 = _Dim2 = _Dim3 = _Dim4 = _Dim5 = null;

			if ((mask & 0x80L) != 0)
				_CreditorAccount = Streaming.ReadKeyStr(r, typeof(Creditor));
			else
				_CreditorAccount = prev._CreditorAccount;

			if ((mask & 0x10000L) != 0)
			{
				_Approver1 = Streaming.ReadKeyStr(r, typeof(Employee));
				_Approver2 = Streaming.ReadKeyStr(r, typeof(Employee));
			}
			else
			{
				_Approver1 = prev._Approver1;
				_Approver2 = prev._Approver2;
			}

			_Project = (mask & 0x200000L) != 0 ? Streaming.ReadKeyStr(r, typeof(Project)) : null;
			_PrCategory = (mask & 0x400000L) != 0 ? Streaming.ReadKeyStr(r, typeof(PrCategory)) : null;
			_WorkSpace = (mask & 0x2000000000L) != 0 ? Streaming.ReadKeyStr(r, typeof(PrWorkSpace)) : null;
			_Payment = (mask & 0x10000000000L) != 0 ? Streaming.ReadKeyStr(r, typeof(PaymentTerm)) : null;

			if ((mask & 0x400000000L) != 0)
			{
				_Split = Streaming.ReadKeyStr(r, typeof(GLSplitTemplate));
				_SplitFromDate = Streaming.readSmallDateNull(r);
				_SplitToDate = Streaming.readSmallDateNull(r);
			}

			// _Data is read as raw bytes; whether it is zipped is carried by the _Flags byte read
			// above.
			_Data = (mask & 0x40L) != 0 ? StreamingManager.readBytes(r) : null;
			_OffsetAccountList = (mask & 0x1000000L) != 0 ? Streaming.readBytes(r) : null;
			_SizeKB = SavedWithVersion >= 9 ? StreamingManager.readShortId(r) : 0;
			_Url = (mask & 0x4000000L) != 0 ? Streaming.readStringClientOrg(r, _Url, 2048) : null;
			_Reference = (mask & 0x20000000L) != 0 ? Streaming.readStringClientOrg(r, _Reference, 30) : null;

			if ((mask & 0x8000000000L) != 0)
				_DueDate = Streaming.readSmallDateNull(r);

			_ViewInFolder = (mask & 0x40000000L) != 0 ? Streaming.readShortIdNull(r) : (short)0;
			_Approved1Date = (mask & 0x80000000L) != 0 ? Streaming.readSmallDateTimeNull(r) : DateTime.MinValue;
			_Approved2Date = (mask & 0x100000000L) != 0 ? Streaming.readSmallDateTimeNull(r) : DateTime.MinValue;

			// Cached user fields are dropped when the reader is for internal use or the bytes
			// changed, so they are rebuilt from _CustomFields on next access.
			if (SavedWithVersion >= 11)
			{
				bool same;
				_CustomFields = Streaming.readBytes(_CustomFields, r, out same);
				if (r.InternalUse || !same)
					userFields = null;
			}
			// Store this record for the next call's delta fields, and keep the loaded _Data
			// reference so saveFields can skip resending unchanged data.
			r.clientParm = this;
			_LoadedData = _Data;
		}

		private TableFieldDataRow CurrentUserFields
		{
			// Returns the cached row; otherwise it decodes one through UserField when raw bytes
			// exist, or returns null so the typed getters below receive null.
			get { return userFields ?? (_CustomFields == null ? null : UserField); }
		}

		/// <summary>
		/// The first indexed access decodes the raw bytes into userFields; with neither
		/// representation present the result is null.
		/// </summary>
		public object GetUserFieldIdx(int index)
		{
			if (userFields != null)
				return userFields[index];
			if (_CustomFields != null)
				return UserField[index];
			return null;
		}

		public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(CurrentUserFields, index); }
		public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(CurrentUserFields, index); }
		public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(CurrentUserFields, index); }
		public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(CurrentUserFields, index); }
		public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(CurrentUserFields, index); }
		public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(CurrentUserFields, index); }
		public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(CurrentUserFields, index); }

		/// <summary>
		/// Name overloads resolve the index through the company's definitions for CLASSID and
		/// delegate to the index overloads.
		/// </summary>
		public long GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
		public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
		public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
		public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
		public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
		public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
		public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }

		public void SetUserFieldInt64(string Name, long value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
		public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
		public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
		public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
		public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
		public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
		public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }

		/// <summary>
		/// Each index setter writes to the cached row when present; otherwise it builds the row
		/// only for a non-default value or existing bytes, so setting 0, MinValue, null, empty or
		/// false on a document without user fields allocates nothing.
		/// </summary>
		public void SetUserFieldInt64(int index, long value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value != 0L || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldDateTime(int index, DateTime value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value != DateTime.MinValue || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldDateTimeNull(int index, DateTime? value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value.HasValue || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldDouble(int index, double value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value != 0d || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldSingle(int index, float value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value != 0f || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldBoolean(int index, bool value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (value || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public void SetUserFieldString(int index, string value)
		{
			if (userFields != null)
				userFields.setValue(index, value);
			else if (!string.IsNullOrEmpty(value) || _CustomFields != null)
				UserField.setValue(index, value);
		}

		public int UserFieldTableId() { return CLASSID; }

		[JsonIgnore]
		public IEnumerable<UserDefinedField> UserFields { get { return UserFieldDef(); } }

		/// <summary>
		/// Definitions are keyed by _CompanyId, so before CompanyId, SetMaster or loadFields sets
		/// it they are looked up for company 0.
		/// </summary>
		public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID); }

		public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name); }

		/// <summary>
		/// GetUserField and SetUserField both go through UserField, which first decodes any raw
		/// bytes into the cached row.
		/// </summary>
		public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name); }

		public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value); }

		public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }

		/// <summary>
		/// Replaces the cached row and drops the raw bytes, so the next saveFields packs from the
		/// new row.
		/// </summary>
		public void SetUserFields(object[] Values)
		{
			userFields = new TableFieldDataRow(Values);
			_CustomFields = null;
		}

		[JsonIgnore]
		public TableFieldDataRow UserField
		{
			get
			{
				// Decodes the bytes once and then discards them, so only one representation is
				// held at a time.
				if (userFields == null)
				{
					userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
					_CustomFields = null;
				}
				return userFields;
			}
			// Setting replaces the row but leaves _CustomFields as it is.
			set { userFields = value; }
		}

		/// <summary>
		/// Assigns only when no id is set yet; the RowId setter below overwrites unconditionally.
		/// </summary>
		public void SelectRowId(int RowId)
		{
			if (_RowId == 0)
				_RowId = RowId;
		}

		/// <summary>
		/// Read-only views of _Flags bits 1, 2, 4 and 8, changed through SetFlags, SetNewBuffer or
		/// loadFields.
		/// </summary>
		public bool _Attached { get { return (_Flags & 1) != 0; } }
		public bool _Zipped { get { return (_Flags & 2) != 0; } }
		public bool _InEnvelope { get { return (_Flags & 4) != 0; } }
		public bool _Envelope { get { return (_Flags & 8) != 0; } }

		public int CompanyId
		{
			get { return _CompanyId; }
			// Assigns only while _CompanyId is 0; SetMaster and loadFields write the field
			// directly instead.
			set
			{
				if (_CompanyId == 0)
					_CompanyId = value;
			}
		}

		public int RowId
		{
			get { return _RowId; }
			set { _RowId = value; }
		}

		public bool IsWebUrl
		{
			// Compares case-insensitively, so a value beginning with HTTP or WWW counts as a web
			// address, while other values such as file paths do not.
			get
			{
				return _Url != null &&
					(_Url.StartsWith("http", StringComparison.OrdinalIgnoreCase) || _Url.StartsWith("www", StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// The value of this property should be used to set the _Data property
		/// </summary>
		/// <param name="buf">The byte[] assigned to _Data</param>
		public void SetNewBuffer(byte[] buf)
		{
			// A new array reference differs from _LoadedData, so the next saveFields writes it
			// under bit 0x40.
			_Data = buf;
			_Flags = (byte)(_Flags & ~2); // always clears zipped, so it must be set after invocation
		}
		/// <summary>
		/// Replaces the whole byte, including bits the named flag properties manage.
		/// </summary>
		public void SetFlags(byte _Flags) { this._Flags = _Flags; }
		public void SetFlags2(byte _Flags2) { this._Flags2 = _Flags2; }

		/// <summary>
		/// Dropping the decoded row makes the next user field access decode the new bytes.
		/// </summary>
		public void SetCustomFields(byte[] _CustomFields)
		{
			this._CustomFields = _CustomFields;
			userFields = null;
		}

		/// <summary>
		/// Stores already serialized offset lines directly, without the serialization done by
		/// SetOffsetAccount.
		/// </summary>
		public void SetOffsetAccountList(byte[] _OffsetAccountList)
		{
			this._OffsetAccountList = _OffsetAccountList;
		}
	}
}
