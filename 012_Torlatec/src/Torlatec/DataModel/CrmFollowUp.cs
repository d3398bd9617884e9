/*
 * Holds one CRM follow-up record: its public fields, binary streaming through saveFields and
 * loadFields, equality by row id, and typed access to user-defined fields. SetMaster fills the
 * account reference and member type, and for some masters the campaign, offer number and amount,
 * from whatever kind of master entity is passed. User-field values live either as packed bytes in
 * _CustomFields or as an unpacked TableFieldDataRow in userFields. The UserField getter,
 * SetUserFields and SetCustomFields each clear the other form when they fill one. The company id
 * is taken from the writer or reader while streaming, and it selects which field definitions pack,
 * unpack and name the user fields.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;


namespace Torlatec.DataModel
{
    public class CrmFollowUp : TorlatecChildEntity, ITableFieldData
    {
        /// <summary>
        /// Returned by ClassId and UserFieldTableId, and combined with _CompanyId to look up
        /// user-field definitions and indexes.
        /// </summary>
        public const int CLASSID = 185;
        /// <summary>
        /// Unpacked user-field row. It stays null until the UserField getter builds it from
        /// _CustomFields or SetUserFields supplies values, and every getter and setter prefers it
        /// over the packed bytes.
        /// </summary>
        private TableFieldDataRow userFields;
        /// <summary>
        /// Written directly by SetMaster, saveFields and loadFields; the public CompanyId setter
        /// only fills it while it is still 0.
        /// </summary>
        private int _CompanyId;

        public bool MasterIsSet()
        {
            return (true);
        }

        public System.Type GetMaster()
        {
            return (typeof(Company));
        }

        /// <summary>
        /// Type tests run in a fixed order: DCAccount, DCOrder, CrmProspect, Contact,
        /// CrmCampaignMember, Project, then CrmCampaign. The first match wins, and an unmatched
        /// master changes only the company id. The row id is reset to 0 for account, order,
        /// prospect and project masters, but not for contact, campaign member or campaign masters.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            DCAccount dcMaster = MasterEntity as DCAccount;
            if (dcMaster != null)
            {
                _Account = dcMaster._Account;
                _DCType = (CrmCampaignMemberType)dcMaster.__DCType();
                _RowId = 0;
            }
            else
            {
                DCOrder o = MasterEntity as DCOrder;
                if (o != null)
                {
                    var type = o.__DCType();
                    // Only orders of the Order member type carry their order number and total into
                    // the follow-up.
                    if (type == (byte)CrmCampaignMemberType.Order)
                    {
                        _OfferNumber = o._OrderNumber;
                        _Amount = o._OrderTotal;
                    }
                    // An order with a prospect points the follow-up at that prospect number,
                    // turned into text, as a Prospect; the order's employee is not copied on this
                    // path.
                    if (type == (byte)CrmCampaignMemberType.Order && o._Prospect != 0)
                    {
                        _Account = Torlatec.Common.Utility.NumberConvert.ToString(o._Prospect);
                        _DCType = CrmCampaignMemberType.Prospect;
                    }
                    else
                    {
                        _Account = o._DCAccount;
                        // For an Order without a prospect, a nonzero contact ref wins over the
                        // debtor account. Other order types keep the DC account and reuse the
                        // order's own type byte as the member type.
                        if (type == (byte)CrmCampaignMemberType.Order)
                        {
                            if (o._ContactRef != 0)
                            {
                                _DCType = CrmCampaignMemberType.Contact;
                                _Account = Torlatec.Common.Utility.NumberConvert.ToString(o._ContactRef);
                            }
                            else
                                _DCType = CrmCampaignMemberType.Debtor;
                        }
                        else
                            _DCType = (CrmCampaignMemberType)type;
                        _Employee = o._Employee;
                    }
                    _RowId = 0;
                }
                else
                {
                    var prospect = MasterEntity as CrmProspect;
                    if (prospect != null)
                    {
                        _Account = Torlatec.Common.Utility.NumberConvert.ToString(((CrmProspect)MasterEntity).RowId);
                        _DCType = CrmCampaignMemberType.Prospect;
                        _RowId = 0;
                    }
                    else
                    {
                        var contact = MasterEntity as Contact;
                        if (contact != null)
                        {
                            _Account = Torlatec.Common.Utility.NumberConvert.ToString(((Contact)MasterEntity).RowId);
                            _DCType = CrmCampaignMemberType.Contact;
                        }
                        else
                        {
                            var campaignMember = MasterEntity as CrmCampaignMember;
                            if (campaignMember != null)
                            {
                                // Copies the member's type, campaign and account unchanged, so the
                                // follow-up points at the same account as the campaign member.
                                _DCType = campaignMember._DCType;
                                _Campaign = campaignMember._Campaign;
                                _Account = campaignMember._Account;
                            }
                            else
                            {
                                var p = MasterEntity as Project;
                                if (p != null)
                                {
                                    _Account = p._Number;
                                    _DCType = CrmCampaignMemberType.Project;
                                    _RowId = 0;
                                }
                                else
                                {
                                    var camp = MasterEntity as CrmCampaign;
                                    if (camp != null)
                                    {
                                        // A campaign master sets only the campaign id and leaves
                                        // account and member type as they were.
                                        _Campaign = camp.RowId;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records with a nonzero row id on either side compare by row id. Two unsaved records
        /// (both 0) are equal only when they are the same instance. Ids 5 and 0 are not equal, and
        /// ids 7 and 7 are equal even as different objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            CrmFollowUp other = obj as CrmFollowUp;
            if (other is not null && (_RowId != 0 || other._RowId != 0))
                return _RowId == other._RowId;
            return ReferenceEquals(this, other);
        }

        /// <summary>
        /// Consistent with Equals: equal records share a row id, and all unsaved records hash to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowId;
        }

        public System.Type BaseEntityType()
        {
            return typeof(CrmFollowUp);
        }

        /// <summary>
        /// Clients below API 70 get version 3, which saveFields writes without the updated-at time
        /// and offer number.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 70)
                return 3;
            return /* v4 */ 4;
        }

        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// The field order here must match loadFields exactly. Version 4 inserts UpdatedAt and
        /// OfferNumber right after the campaign, and any change in order corrupts every later
        /// field.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_Uid);
            StreamingManager.writeSmallDateTime(_Created, w);
            StreamingManager.writeSmallDateTime(Streaming.GetValueOrDefault(_FollowUp), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Ended), w);
            w.write(_Text);
            w.writeNum(Streaming.GetValueOrDefault(_Campaign));
            if (SaveVersion >= 4)
            {
                StreamingManager.writeSmallDateTime(Streaming.GetValueOrDefault(_UpdatedAt), w);
                w.writeNum(Streaming.GetValueOrDefault(_OfferNumber));
            }
            w.writeByte(_Probability);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w);
            w.write(_UserName);
            w.writeByte((byte)_Action);
            w.write(_Group);
            w.write(_Employee);
            w.writeByte((byte)_DCType);
            // The account is written only for a type other than None; loadFields reads nothing for
            // None, so both sides stay aligned.
            if (_DCType != CrmCampaignMemberType.None)
                w.write(_Account);
            // Taking the writer's company id here makes UserFieldDef below resolve the definitions
            // for the company being written.
            _CompanyId = w.CompanyId;

            // An unpacked row is repacked against the current definitions, and its buffer is
            // released once written. Without a row, the stored packed bytes go out as they are.
            var r = userFields?.PackFieldsInStreamingManager(UserFieldDef());
            if (r != null)
            {
                w.writeBytes(r);
                r.Release();
            }
            else
                Streaming.writeBytes(_CustomFields, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 3 and 4 can be read; any other version goes to VersionException.Exit
            // before a single field is read.
            if (SavedWithVersion < 3 || SavedWithVersion > /* v4 */ 4)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Uid = (int)r.readNum();
            _Created = StreamingManager.readSmallDateTime(r);
            _FollowUp = Streaming.readSmallDateTimeNull(r);
            _Ended = Streaming.readSmallDateNull(r);
            _Text = Streaming.readStringClientOrg(r, _Text, 1000);
            _Campaign = Streaming.readNum32Null(r);
            if (SavedWithVersion >= 4)
            {
                _UpdatedAt = Streaming.readSmallDateTimeNull(r);
                _OfferNumber = Streaming.readNum32Null(r);
            }
            _Probability = r.readByte();
            _Amount = Streaming.readMoneyNull(r);
            // A null read keeps the existing name when the record has a user id, and clears it
            // when _Uid is 0.
            var userName = r.readString(_UserName, 100);
            if (userName != null)
                _UserName = userName;
            else if (_Uid == 0)
                _UserName = null;
            _Action = (FollowUpAction)r.readByte();
            _Group = Streaming.ReadKeyStr(r, typeof(CrmFollowUpGroup));
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _DCType = (CrmCampaignMemberType)r.readByte();
            // Debtor, creditor and project accounts are read as keys of those entity types. None
            // reads nothing and leaves _Account as it was, and any other type reads plain text of
            // up to 100 characters.
            switch (_DCType)
            {
                case CrmCampaignMemberType.Debtor: _Account = Streaming.ReadKeyStr(r, typeof(Debtor)); break;
                case CrmCampaignMemberType.Creditor: _Account = Streaming.ReadKeyStr(r, typeof(Creditor)); break;
                case CrmCampaignMemberType.Project: _Account = Streaming.ReadKeyStr(r, typeof(Project)); break;
                case CrmCampaignMemberType.None: break;
                default: _Account = r.readString(_Account, 100); break;
            }

            // The unpacked row is dropped for internal-use readers or when no user fields were
            // found. Otherwise an earlier unpacked row survives beside the new bytes and still
            // wins in every getter.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out var foundUserFields);
            if (r.InternalUse || !foundUserFields)
                userFields = null;
        }

        /// <summary>
        /// Returns null without creating a row when neither a row nor bytes exist. When only bytes
        /// exist, going through UserField unpacks them and clears _CustomFields.
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            if (userFields != null)
                return userFields[index];

            // return null if datarow is very empty
            return _CustomFields != null ? UserField[index] : null;
        }

        public long GetUserFieldInt64(int index)
        {
            // Passes null to the TableFieldDataRow helper when nothing is stored, leaving the
            // default value to that helper; no row is created just to read.
            return TableFieldDataRow._getInt64(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        public DateTime GetUserFieldDateTime(int index)
        {
            return TableFieldDataRow._getDateTime(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            return TableFieldDataRow._getDateTimeNull(userFields ?? (_CustomFields == null ? null : UserField), index);
        }

        public double GetUserFieldDouble(int index)
        {
            return TableFieldDataRow._getDouble(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public float GetUserFieldSingle(int index)
        {
            return TableFieldDataRow._getSingle(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            return TableFieldDataRow._getBoolean(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        public string GetUserFieldString(int index)
        {
            return TableFieldDataRow._getString(userFields ?? (_CustomFields == null ? null : UserField), index);
        }
        /// <summary>
        /// Each name overload resolves the index through GetUserFieldIndex for this company and
        /// CLASSID, then calls the index overload.
        /// </summary>
        public long GetUserFieldInt64(string Name)
        {
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }
        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }

        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }

        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }

        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// With no row yet, a row is built only when the value differs from the default or packed
        /// bytes exist. So SetUserFieldInt64(i, 0) on a fresh record leaves it with neither row nor
        /// bytes, and setting 5 creates the row.
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }

        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value.HasValue || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }

        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0d || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }

        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }
        /// <summary>
        /// For strings, null and empty both count as the default that does not create a row.
        /// </summary>
        public void SetUserFieldString(int index, string value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (!string.IsNullOrEmpty(value) || _CustomFields != null) // unitx may call this function in initialization - but we should not create the DataRow unless a value actually exist.
                UserField.setValue(index, value);
        }

        public int UserFieldTableId()
        {
            return (int)CLASSID;
        }

        [Newtonsoft.Json.JsonIgnore]
        public IEnumerable<Torlatec.Script.parser.UserDefinedField> UserFields
        {
            get
            {
                return UserFieldDef();
            }
        }

        /// <summary>
        /// Definitions are looked up per company and CLASSID, so while _CompanyId is still 0 the
        /// lookup uses company 0.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            return TableFieldDataRow.GetFieldDef(_CompanyId, CLASSID);
        }
        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_CompanyId, CLASSID, Name);
        }
        /// <summary>
        /// Reads through UserField, so even a lookup unpacks the stored bytes or creates an empty
        /// row.
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_CompanyId, CLASSID, UserField, Name);
        }
        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_CompanyId, CLASSID, UserField, Name, value);
        }
        /// <summary>
        /// Goes through UserField too, so the row is built on demand before the value is stored at
        /// the index.
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            UserField[index] = value;
        }
        /// <summary>
        /// Replaces the row with the given values and drops the packed bytes, so the next save
        /// packs exactly these values.
        /// </summary>
        public void SetUserFields(object[] Values)
        {
            userFields = new TableFieldDataRow(Values);
            _CustomFields = null;
        }

        /// <summary>
        /// The getter builds the row from the packed bytes, company and class id on first access,
        /// then clears the bytes so the row is the only copy. The setter leaves _CustomFields
        /// untouched.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                if (userFields == null)
                {
                    userFields = new TableFieldDataRow(_CustomFields, _CompanyId, CLASSID);
                    _CustomFields = null;
                }
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }

        /// <summary>
        /// Once nonzero, the company id ignores later assignments through this property.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (0 == _CompanyId) _CompanyId = value; }
        }

        /// <summary>
        /// 0 marks an unsaved record for Equals and GetHashCode.
        /// </summary>
        protected internal int _RowId;
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public int _Campaign;
        public int _OfferNumber;
        public CrmCampaignMemberType _DCType;
        public int _Uid;
        public DateTime _Created, _FollowUp, _Ended, _UpdatedAt;
        public FollowUpAction _Action;
        private byte[] _CustomFields;
        /// <summary>
        /// Installs new packed bytes and discards the unpacked row, so the next access unpacks
        /// these bytes and not stale values.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields)
        {
            this._CustomFields = _CustomFields;
            userFields = null;
        }
        public byte _Probability;
        public string _Group, _Employee, _Account, _UserName, _Text;
        public double _Amount;
    }
}
