using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Entity class for prospect follow ups. Prospect follow ups represents a follow up on a prospect for
    /// an attempt to create a customer.
    /// </summary>
    public class PartnerProspectFollowUp : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, IRowId
    {
        private const int CLASSID = 314;

        private int _CompanyId;
        /// <summary>
        /// Row id of a prospect, reprents the prospect a follow up has been done on.
        /// </summary>
        private int _PPRowId;
        /// <summary>
        /// Row id, auto incremented number.
        /// Required: False.
        /// </summary>
        protected internal int _RowId;
        /// <summary>
        /// The user id which created the follow up.
        /// </summary>
        public int _Uid;
        /// <summary>
        /// The created date of the follow up.
        /// Required: False.
        /// </summary>
        public DateTime _Created;
        /// <summary>
        /// The datetime for followup, this can be at the same time as created time of exact a day later.
        /// </summary>
        public DateTime _FollowUp;
        /// <summary>
        /// The end date of the follow up.
        /// </summary> 
        public DateTime _Ended;
        /// <summary>
        /// When it was last updated
        /// </summary> 
        public DateTime _UpdatedAt;
        /// <summary>
        /// Type of action, between first unit questionaire and reactivation.
        /// Required: False.
        /// </summary>
        public FollowUpAction _Action;
        /// <summary>
        /// Probability status described within the range of 0-100% in 25% steps. This options are mapped as byte values; with 0 is undefined, 1 is 25%, 2 50%, 3 75% and 4 being 100%.
        /// Required: False.
        /// </summary>
        public byte _Probability;
        /// <summary>
        /// The username associated with Uid field of prospect.
        /// </summary>
        public string _UserName;
        /// <summary>
        /// Text body of follow up.
        /// Required: False.
        /// </summary>
        public string _Text;
        /// <summary>
        /// Amount stated within the follow up.
        /// Required: False.
        /// </summary>
        public double _Amount;
        /// <summary>
        /// The master counts as set once _PPRowId is nonzero. SetMaster copies the prospect's
        /// RowId, so the prospect needs its row id first.
        /// </summary>
        new public bool MasterIsSet() { return _PPRowId != 0; }
        new public Type GetMaster() { return typeof(PartnerProspect); }
        new public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            var master = MasterEntity as PartnerProspect;
            if (master != null)
                _PPRowId = master.RowId;
        }
        public override bool Equals(Object obj)
        {
            var follow = obj as PartnerProspectFollowUp;
            if (follow != null && (follow._RowId != 0 || _RowId != 0))
                return _RowId == follow._RowId;
            return ReferenceEquals(this, follow);
        }
        public override int GetHashCode()
        {
            return _RowId;
        }
        public Type BaseEntityType()
        {
            return typeof(PartnerProspectFollowUp);
        }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        /// <summary>
        /// Fixed layout: every field is always written. The order must match loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_PPRowId, w);
            StreamingManager.writeNum(_RowId, w);
            StreamingManager.writeNum(_Uid, w);
            StreamingManager.writeSmallDateTime(_Created, w);
            StreamingManager.writeSmallDateTime(Streaming.GetValueOrDefault(_FollowUp), w);
            Streaming.writeSmallDate(Streaming.GetValueOrDefault(_Ended), w);
            Streaming.writeString(_Text, w);
            StreamingManager.writeSmallDateTime(Streaming.GetValueOrDefault(_UpdatedAt), w);
            w.writeByte(this._Probability);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w);
            w.writeByte((byte)_Action);
            Streaming.writeString(_UserName, w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _PPRowId = (int)r.readNum();
            _RowId = (int)r.readNum();
            _Uid = (int)r.readNum();
            _Created = StreamingManager.readSmallDateTime(r);
            _FollowUp = Streaming.readSmallDateTimeNull(r);
            _Ended = Streaming.readSmallDateNull(r);
            // The follow-up text is read with a 1000 character limit.
            _Text = r.readString(1000);
            _UpdatedAt = Streaming.readSmallDateTimeNull(r);
            _Probability = r.readByte();
            _Amount = Streaming.readMoneyNull(r);
            _Action = (FollowUpAction)r.readByte();
            // A null username keeps the existing _UserName. It is cleared only when _Uid is 0.
            var username = r.readString();
            if (username != null)
                _UserName = username;
            else if (_Uid == 0)
                _UserName = null;
        }

        public int CompanyId { get => _CompanyId; set { if (_CompanyId == 0) _CompanyId = value; } }
        public PartnerProspectFollowUp()
        {
        }
        /// <summary>
        /// PPRowId is read-only here and changes only through SetMaster or loadFields.
        /// </summary>
        public int PPRowId { get { return _PPRowId; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }
}
