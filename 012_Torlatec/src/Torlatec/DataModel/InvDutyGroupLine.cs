/*
 * Holds one line of a duty group and streams it in a versioned binary layout. The line belongs to
 * an InvDutyGroup: SetMaster copies the company and the group key, and Equals and GetHashCode work
 * on that group key plus RowId. Several options share the 16-bit _Flags word through bit-field
 * properties. saveFields and loadFields shrink that word to one byte for versions below 3 and
 * restore it on read. The flags must be decoded before the closing keys, because _Sales picks
 * whether those keys are read as debtor or creditor keys.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class InvDutyGroupLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 248;
        private int _CompanyId; 
        public int _RowId;
        public string _DutyGroup; 
        public string _Account; 
        public string _OffsetAccount; 
        public string _Item; 
        public string _DCAccount; 
        public string _DCGroup; 
        public double _Amount; 
        public DateTime _ValidFrom; 
        public DateTime _ValidTo;
        /// <summary>
        /// Bit layout: 0-2 duty calculation, 3 delivery date, 6 sales, 7 purchase, 8-10 duty show,
        /// 12 include in cost price, 13 price from item; no property here uses bits 4 and 5.
        /// </summary>
        short _Flags;
        public bool MasterIsSet()
        {
            return Streaming.HasValue(_DutyGroup);
        }

        public Type GetMaster()
        {
            return typeof(InvDutyGroup);
        }
        
        /// <summary>
        /// Writes _CompanyId directly, so unlike the CompanyId setter it replaces a company that is
        /// already set; the group key is copied only when the master is an InvDutyGroup.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId; 
            InvDutyGroup Master = MasterEntity as InvDutyGroup;
            if (Master != null)
            {
                _DutyGroup = Master._DutyGroup;
            }
        }
        public DutyCalculateType _DutyCalculation 
        { 
            // The low three bits hold values 0-7, and the setter masks the value so other bits
            // stay untouched.
            get { return (DutyCalculateType)(_Flags & 7); } 
            set { _Flags = (short)((_Flags & ~7) | ((int)value&7)); } 
        }
        public DutyShowOnInvoice _DutyShow 
        { 
            // Three bits from bit 8 up; for example a value of 2 sets bit 9, which adds 512 to
            // _Flags.
            get { return (DutyShowOnInvoice)((_Flags & 7<<8) >> 8); } 
            set { _Flags = (short)((_Flags & ~(7<<8)) | ((int)value<<8)); } 
        }
        public bool _DeliveryDate 
        { 
            get { return (_Flags & 8) != 0; } 
            set { _Flags = (short)((_Flags & ~8) | (value ? 8 : 0)); } 
        }
        public bool _Sales 
        { 
            get { return (_Flags & 64) != 0; } 
            set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); } 
        }
        public bool _Purchase 
        { 
            get { return (_Flags & 128) != 0; } 
            set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); } 
        }
        public bool _IncludeInCostprice 
        { 
            get { return (_Flags & 4096) != 0; } 
            set { _Flags = (short)((_Flags & ~4096) | (value ? 4096 : 0)); } 
        }
        public bool _PriceFromItem 
        { 
            get { return (_Flags & 8192) != 0; } 
            set { _Flags = (short)((_Flags & ~8192) | (value ? 8192 : 0)); } 
        }
        public System.Type BaseEntityType()
        {
            return typeof(InvDutyGroupLine);
        }
        public override bool Equals(object obj)
        {
            var entiy = obj as InvDutyGroupLine;
            // Only this line's group key is tested: with a key, two lines are equal when group and
            // RowId match; without one, only the same instance is equal.
            if (entiy != null && Streaming.HasValue(_DutyGroup))
                return (_DutyGroup == entiy._DutyGroup && _RowId == entiy._RowId);
            else
                return Object.ReferenceEquals(this, entiy);
        }
        public override int GetHashCode()
        {
            // Every line with RowId 0 hashes to 0.
            return (_RowId * Torlatec.Common.Utility.Util.GetHashCode(_DutyGroup));
        }
        /// <summary>
        /// Client API below 87 gets 1, 87-89 get 2, 90-93 get 3, and 94 or above gets 4; loadFields
        /// passes anything above 4 to VersionException.Exit.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 87)
                return 1;
            if (ClientAPIVersion < 90)
                return 2;
            if (ClientAPIVersion < 94)
                return 3;
            return 4;
        }
        public int ClassId()
        {
            return CLASSID;
        }
        public void saveFields (Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            Torlatec.Common.StreamingManager.writeNum(_RowId, w);
            w.write(_DutyGroup);
            
            w.write(_Account);
            
            w.write(_OffsetAccount);
            w.write(_Item);
            // The amount is scaled by 100 on write and divided by 100 on read, so 12.5 travels as
            // 1250.
            Torlatec.Common.StreamingManager.writeDouble(_Amount*100, w);
            if (SaveVersion >= 3)
            {
                w.writeNum(_Flags);
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidFrom), w);
                Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidTo), w);
            }
            else
            {
                // The single flag byte keeps bits 0-3, 6 and 7 in place, moves duty show bits 8
                // and 9 down to 4 and 5, and drops bit 10 and bits 12 and 13. Example: 576 (sales
                // 64 plus duty show 2 as 512) becomes 64 | 32 = 96.
                int flags = (_Flags & 207) | ((_Flags & 3*256) >> 4);
                w.writeByte((byte)flags);
                // Version 1 stops after the flag byte and has no validity dates.
                if (SaveVersion >=2)
                {
                    Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidFrom), w);
                    Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidTo), w);
                }
            }
            w.write(_DCAccount);
            w.write(_DCGroup);
        }
        public void loadFields (Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 4)
                Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum(); 
            _DutyGroup = Streaming.ReadKeyStr(r, typeof(InvDutyGroup));
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Amount = Torlatec.Common.StreamingManager.readDouble(r)/100;
            if (SavedWithVersion >= 3)
            {
                _Flags = (short)(r.readNum());
                _ValidFrom = Streaming.readSmallDateNull(r);
                _ValidTo = Streaming.readSmallDateNull(r);
            }
            else
            {
                var _tmpByte = r.readByte();
                // Reverses the byte packing: 96 gives 64 | (32 << 4) = 576 again.
                _Flags = (short)(_tmpByte & 207 | (_tmpByte & 3 * 16) << 4);
                if (SavedWithVersion >= 2)
                {
                    _ValidFrom = Streaming.readSmallDateNull(r);
                    _ValidTo = Streaming.readSmallDateNull(r);
                }
            }
            // Whether these keys are read as debtor or creditor keys depends on _Sales, so the
            // flags must already be loaded at this point.
            _DCAccount = Streaming.ReadKeyStr(r, _Sales ? typeof(Debtor) : typeof(Creditor));
            _DCGroup = Streaming.ReadKeyStr(r, _Sales ? typeof(DebtorGroup) : typeof(CreditorGroup));
        }

		public InvDutyGroupLine() {
		}

		public int CompanyId {
			get { return _CompanyId; }
			// Write-once: this setter never replaces a nonzero company.
			set { if (_CompanyId == 0) _CompanyId = value; }
		}

		public int RowId {
			get { return _RowId; }
			set { _RowId = value; }
		}
		
		/// <summary>
		/// Replaces the whole flag word, which changes every bit-field property at once.
		/// </summary>
		public void SetFlags(short _Flags) {
			this._Flags = _Flags;
		}
	}
}
