/*
 * Holds a note attached to an invoice line, with debtor and creditor subclasses that fix the type
 * byte returned by __DCType. SetMaster copies the company, invoice row, line number and type from
 * an InvTrans master. saveFields writes a bitmask of the optional fields that are present and then
 * only those fields, and loadFields reads them back in the same order. User fields are held either
 * as packed bytes in _CustomFields or as an unpacked TableFieldDataRow in userFields. The
 * UserField property unpacks the bytes on first use, and getters and default-valued setters avoid
 * unpacking when nothing is stored.
 */
using System;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using Torlatec.Common.User;
using Torlatec.ClientTools;
using ZenmeTor.Service;

namespace Torlatec.DataModel
{
	/// <summary>
	/// Overrides __DCType to return 2, so ClassId returns 157 and saveFields writes 2 as the type
	/// byte.
	/// </summary>
	public class CreditorInvoiceLineNote : DCInvoiceLineNote
	{
		public override byte __DCType() { return 2; }
		/// <summary>
		/// Declared without override, so this hides the base method, and a call through a
		/// DCInvoiceLineNote reference runs the base version instead.
		/// </summary>
		public Type BaseEntityType()
		{
			return typeof(CreditorInvoiceLineNote);
		}
	}
	/// <summary>
	/// Overrides __DCType to return 1, so ClassId returns 155.
	/// </summary>
	public class DebtorInvoiceLineNote : DCInvoiceLineNote
	{
		public override byte __DCType() { return 1; }
		public Type BaseEntityType()
		{
			return typeof(DebtorInvoiceLineNote);
		}
	}

	public class DCInvoiceLineNote : TorlatecChildEntity, ITableFieldData
	{
		/// <summary>
		/// Unpacked user-field row; it stays null until UserField, SetUserFields or the UserField
		/// setter assigns it.
		/// </summary>
		TableFieldDataRow userFields;
		int _CompanyId;
		int _InvoiceRowId;
		int _LineNumber;
		public string _Note;
		public byte _Week;
		public byte _DCType;
		public DateTime _DateOnOrder;
		public DateTime _ExpectedDate;
		public double _Remaining;

		/// <summary>
		/// Packed user-field bytes as read by loadFields; the UserField getter and SetUserFields
		/// set this to null when they assign userFields.
		/// </summary>
		protected byte[] _CustomFields;
		/// <summary>
		/// A line number of zero is read as "no master", so a master whose line number is 0 still
		/// counts as unset.
		/// </summary>
		public bool MasterIsSet()
		{
			return _LineNumber != 0;
		}

		public Type GetMaster()
		{
			return typeof(Torlatec.DataModel.InvTrans);
		}
	
		/// <summary>
		/// The company is always copied, but the invoice row, line number and type are copied only
		/// when the master is an InvTrans; otherwise they keep their old values.
		/// </summary>
		public void SetMaster(TorlatecBaseEntity MasterEntity)
		{
			_CompanyId = MasterEntity.CompanyId;
			var invTrans = MasterEntity as InvTrans;
			if (invTrans != null)
			{
				_InvoiceRowId = invTrans._InvoiceRowId;
				_LineNumber = invTrans._LineNumber;
				// The movement type becomes _DCType, which later chooses the user-field table
				// through DCOrderLine.ClassIdUserfields.
				_DCType = invTrans._MovementType;
			}

		}

		public Type BaseEntityType()
		{
			return typeof(DCInvoiceLineNote);
		}

		/// <summary>
		/// Once this note has a non-zero line number, only line numbers are compared, so two notes
		/// with equal line numbers are equal whatever their invoice row; otherwise only the same
		/// instance is equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var obj2 = obj as DCInvoiceLineNote;

			if (obj2 != null && _LineNumber != 0)
				return _LineNumber == obj2._LineNumber;
			return object.ReferenceEquals(this, obj2);

		}

		/// <summary>
		/// Matches Equals: notes with equal line numbers share a hash, and every note without a
		/// line number hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return _LineNumber;
		}

		public virtual byte __DCType() { return _DCType; }

		/// <summary>
		/// Clients below API 49 get format 1, which has no type byte and no flag; for example 48
		/// gives 1 and 49 gives 2.
		/// </summary>
		public int Version(int ClientAPIVersion)
		{
			if (ClientAPIVersion < 49)
				return 1;
			return 2;
		}

		/// <summary>
		/// Only type 2 maps to 157; type 1 and any other value, including 0, map to 155.
		/// </summary>
		public int ClassId()
		{
			return __DCType() == 2 ? 157 : 155;
		}

		public void saveFields(CustomWriter w, int SaveVersion)
		{
			int SaveFlag;

			w.writeNum(_InvoiceRowId);
			w.writeNum(_LineNumber);

			if (SaveVersion >= 2)
			{
				// The type byte is written before the flag because loadFields reads them in that
				// order.
				w.write(__DCType());
				// Bit values: 1 note, 2 user fields, 4 date on order, 8 expected date, 16 week, 32
				// remaining. For example, a note text with week 3 and nothing else gives 1|16 =
				// 17, and only the note and week are written.
				SaveFlag = 0;
				if (_Note != null)
					SaveFlag |= 1;
				if (_CustomFields != null || userFields != null)
					SaveFlag |= 2;
				if (_DateOnOrder.HasValue())
					SaveFlag |= 4;
				if (_ExpectedDate.HasValue())
					SaveFlag |= 8;
				if (_Week != 0)
					SaveFlag |= 16;
				if (_Remaining != 0)
					SaveFlag |= 32;
			}
			else
			{
				// Format 1 stores only the note, so the flag is fixed at 1 and the note is written
				// even when null; this call also resets the object's own _DCType to 1.
				_DCType = 1;
				SaveFlag = 1;
			}
			w.writeNum(SaveFlag);
			if ((SaveFlag & 1) != 0)
				StreamingManager.writeString(_Note, w);
			if ((SaveFlag & 4) != 0)
				Streaming.writeSmallDate(_DateOnOrder, w);
			if ((SaveFlag & 8) != 0)
				Streaming.writeSmallDate(_ExpectedDate, w);
			if ((SaveFlag & 16) != 0)
				w.write(_Week);
			if ((SaveFlag & 32) != 0)
				w.write(_Remaining);
			
			// User fields are written last, after the other optional fields, matching the order in
			// loadFields.
			if ((SaveFlag & 2) != 0)
			{
				// _CompanyId is taken from the writer before packing because UserFieldDef looks up
				// definitions by _CompanyId.
				_CompanyId = w.CompanyId;
				// An unpacked row is packed against the current field definitions; otherwise the
				// stored bytes are written unchanged.
				Streaming.writeBytes(userFields != null ? userFields.PackFields(this.UserFieldDef()) : _CustomFields, w);
			}
		}

		public void loadFields(CustomReader r, int SavedWithVersion)
		{
			// Only formats 1 and 2 are accepted; any other value is passed to
			// VersionException.Exit.
			if (SavedWithVersion < 1 || SavedWithVersion > 2)
				VersionException.Exit(this, SavedWithVersion);

			_CompanyId = r.CompanyId;
			_InvoiceRowId = (int)r.readNum();
			_LineNumber = (int)r.readNum();
			int SaveFlag;

			if (SavedWithVersion >= 2)
			{
				_DCType = r.readByte();
				SaveFlag = (int)r.readNum();
			}
			else
			{
				_DCType = 1;
				SaveFlag = 1;
			}

			if ((SaveFlag & 1) != 0)
				_Note = StreamingManager.readString(r, 1000);
			if ((SaveFlag & 4) != 0)
				_DateOnOrder = Streaming.readSmallDateNull(r);
			if ((SaveFlag & 8) != 0)
				_ExpectedDate = Streaming.readSmallDateNull(r);
			if ((SaveFlag & 16) != 0)
				_Week = r.readByte();
			if ((SaveFlag & 32) != 0)
				_Remaining = r.readDouble();
			if ((SaveFlag & 2) != 0)
				_CustomFields = Streaming.readBytes(r);
			// Clearing the unpacked row makes the getters and saveFields use the bytes just read
			// instead of an older row.
			userFields = null;
		}

		#region UserFields
		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public object GetUserFieldIdx(int index)
		{
			// With neither a row nor bytes this returns null without creating a row; with bytes
			// present, UserField unpacks them first.
			if (userFields == null)
			{
				if (_CustomFields != null)
					return this.UserField[index];
				return null;
			}

			return userFields[index];
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.Int64 GetUserFieldInt64(int index)
		{
            // The argument is null when neither form exists, which leaves the default value to the
            // helper and avoids creating a row just to read.
            return TableFieldDataRowBase._getInt64((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.DateTime GetUserFieldDateTime(int index)
		{
            return TableFieldDataRowBase._getDateTime((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.Nullable<System.DateTime> GetUserFieldDateTimeNull(int index)
		{
            return TableFieldDataRowBase._getDateTimeNull((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.Double GetUserFieldDouble(int index)
		{
            return TableFieldDataRowBase._getDouble((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.Single GetUserFieldSingle(int index)
		{
            return TableFieldDataRowBase._getSingle((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.Boolean GetUserFieldBoolean(int index)
		{
            return TableFieldDataRowBase._getBoolean((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Gets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public System.String GetUserFieldString(int index)
		{
            return TableFieldDataRowBase._getString((userFields ?? (_CustomFields == null ? null : this.UserField)), index);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldInt64(int index, System.Int64 value)
		{
			// With no row and no bytes, a value of 0 is not stored, so the note keeps no
			// user-field data and saveFields leaves bit 2 clear; a non-zero value creates the row
			// through UserField.
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            if (value != 0 || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldDateTime(int index, System.DateTime value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            // DateTime.MinValue counts as the empty value here, just as 0 does for the numeric
            // setters.
            if (value != DateTime.MinValue || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldDateTimeNull(int index, System.Nullable<System.DateTime> value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            // Here null is the empty value, so a null written to a note without user-field data
            // creates no row.
            if (value != null || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldDouble(int index, System.Double value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            if (value != 0 || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldSingle(int index, System.Single value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            if (value != 0 || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldBoolean(int index, System.Boolean value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
            // Only true creates a row when the note has no user-field data; false is treated as
            // the empty value.
            if (value || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
        public void SetUserFieldString(int index, System.String value)
		{
			if (userFields != null)
			{
				userFields.setValue(index, value);
				return;
			}
			// Since && binds tighter than ||, the value is stored when it is non-empty or when
			// bytes already exist; null and "" count as empty.
			if (value != null && value != string.Empty || _CustomFields != null)
                this.UserField.setValue(index, value);
		}

		/// <summary>
		/// The table is chosen from the _DCType field, not from the __DCType override.
		/// </summary>
		public int UserFieldTableId()
		{
			return DCOrderLine.ClassIdUserfields(_DCType);
		}

		public TableField[] UserFieldDef()
		{
			return TableFieldDataRow.GetFieldDef(_CompanyId, DCOrderLine.ClassIdUserfields(_DCType));
		}

		public int GetUserFieldIndex(string Name)
		{
			return TableField.GetUserFieldIndex(_CompanyId, DCOrderLine.ClassIdUserfields(_DCType), Name);
		}

		public object GetUserField(string Name)
		{
			return TableField.GetUserField(_CompanyId, DCOrderLine.ClassIdUserfields(_DCType), this.UserField, Name);
		}

		public bool SetUserField(string Name, object value)
		{
			return TableField.SetUserField(_CompanyId, DCOrderLine.ClassIdUserfields(_DCType), this.UserField, Name, value);
		}
		/// <summary>
		/// Sets the UserField with the index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public void SetUserFieldIdx(int index, object value)
		{
			this.UserField[index] = value;
		}

		/// <summary>
		/// Returns the field definitions, not the field values.
		/// </summary>
		public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields { get { return this.UserFieldDef(); } }

		/// <summary>
		/// Sets the UserField with the parameter 'Values'
		/// </summary>
		/// <param name="Values"></param>
		public void SetUserFields(Object[] Values)
		{
			// Replaces the whole row and drops the packed bytes, so saveFields packs these values.
			userFields = new TableFieldDataRow(Values);
			_CustomFields = null;
		}
		// These are langauge bindings
		public System.Int64 GetUserFieldInt64(string Name)
		{
			return GetUserFieldInt64(GetUserFieldIndex(Name));
		}

        public System.DateTime GetUserFieldDateTime(string Name)
		{
			return GetUserFieldDateTime(GetUserFieldIndex(Name));
		}

        public System.Nullable<System.DateTime> GetUserFieldDateTimeNull(string Name)
		{
			return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
		}

        public System.Double GetUserFieldDouble(string Name)
		{
			return GetUserFieldDouble(GetUserFieldIndex(Name));
		}

        public System.Single GetUserFieldSingle(string Name)
		{
			return GetUserFieldSingle(GetUserFieldIndex(Name));
		}

        public System.Boolean GetUserFieldBoolean(string Name)
		{
			return GetUserFieldBoolean(GetUserFieldIndex(Name));
		}

        public System.String GetUserFieldString(string Name)
		{
			return GetUserFieldString(GetUserFieldIndex(Name));
		}

        public void SetUserFieldInt64(string Name,System.Int64 value)
		{
			SetUserFieldInt64(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldDateTime(string Name,System.DateTime value)
		{
			SetUserFieldDateTime(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldDateTimeNull(string Name,System.Nullable<System.DateTime> value)
		{
			SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldDouble(string Name,System.Double value)
		{
			SetUserFieldDouble(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldSingle(string Name,System.Single value)
		{
			SetUserFieldSingle(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldBoolean(string Name,System.Boolean value)
		{
			SetUserFieldBoolean(GetUserFieldIndex(Name), value);
		}

        public void SetUserFieldString(string Name,System.String value)
		{
			SetUserFieldString(GetUserFieldIndex(Name), value);
		}

		public TableFieldDataRow UserField
		{
			get
			{
				// _CompanyId and _DCType must already be set, because they choose the definitions
				// used to unpack the bytes; if the bytes are null, the row is built from null.
				if (userFields == null)
				{
					var temp = _CustomFields;
					userFields = new TableFieldDataRow(temp, _CompanyId, DCOrderLine.ClassIdUserfields(_DCType));
					_CustomFields = null;
				}

				return userFields;
			}

			set
			{
				// This does not clear _CustomFields, but the getters and saveFields use userFields
				// whenever it is non-null.
				userFields = value;
			}
		}

        #endregion
	
		/// <summary>
		/// The setter assigns only while the company is 0; SetMaster, saveFields and loadFields
		/// write the field directly.
		/// </summary>
		public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
	}

	public class CreditorDCInvoiceTrans : DCInvoiceTrans
	{
		/// <summary>
		/// Fixes the type at 2; BaseEntityType reports CreditorTrans.
		/// </summary>
		public override byte __DCType() { return 2; }
		public Type BaseEntityType()
		{
			return typeof(CreditorTrans);
		}
	}
	public class DebtorDCInvoiceTrans : DCInvoiceTrans
	{
		/// <summary>
		/// Fixes the type at 1; BaseEntityType reports DebtorTrans.
		/// </summary>
		public override byte __DCType() { return 1; }
		public Type BaseEntityType()
		{
			return typeof(DebtorTrans);
		}
	}
}
