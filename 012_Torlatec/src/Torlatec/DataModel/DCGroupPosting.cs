/*
 * Holds revenue, cost and VAT account keys for one combination of a debtor or creditor group and
 * an inventory group, identified by _Group, _InvGroup and _DCType. Rows are filled through
 * SetMaster, once per master, and are complete when both group keys are present, as MasterIsSet
 * checks. Streaming writes a type byte followed by seventeen strings with no versioned or optional
 * parts, and loadFields resolves each string as a key of its matching entity type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class DCGroupPosting : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 384;
        private int _CompanyId;
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public string _Group;
        public string _InvGroup;
        public byte _DCType;
        public string _RevenueAccount;
        public string _RevenueAccount1;
        public string _RevenueAccount2;
        public string _RevenueAccount3;
        public string _RevenueAccount4;
        public string _CostAccount;
        public string _CostAccount1;
        public string _CostAccount2;
        public string _CostAccount3;
        public string _CostAccount4;
        public string _Vat;
        public string _Vat1;
        public string _Vat2;
        public string _Vat3;
        public string _Vat4;

        /// <summary>
        /// True when at least one of the two group keys is set, whereas MasterIsSet needs both.
        /// </summary>
        public bool HasValues()
        {
            return Streaming.HasValue(_Group) || Streaming.HasValue(_InvGroup);
        }

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Group) && Streaming.HasValue(_InvGroup);
        }

        public System.Type GetMaster()
        {
            return typeof(InvGroup);
        }

        /// <summary>
        /// MasterEntity must not be null. Each call fills only the key of the given master,
        /// checking DCGroup first with an early return, so linking to both a group and an InvGroup
        /// takes two calls; _CompanyId is assigned directly, bypassing the property's guard.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;

            DCGroup dcGrp = MasterEntity as DCGroup;
            if (dcGrp!=null)
            {
                _Group = dcGrp._Group;
                // Copies the group's type code, 1 for DebtorGroup and 2 for CreditorGroup, which
                // loadFields later uses to resolve _Group.
                _DCType = dcGrp.__DCType();
                return;
            }
                
            InvGroup InvGrp = MasterEntity as InvGroup;
            if (InvGrp != null)
                _InvGroup = InvGrp._Group;
        }

        public System.Type BaseEntityType()
        {
            return typeof(DCGroupPosting);
        }

        override public bool Equals(object obj)
        {
            var other = obj as DCGroupPosting;
            if (other!=null)
                return _Group == other._Group && _InvGroup == other._InvGroup && _DCType == other._DCType;
            return object.ReferenceEquals(this, obj);
        }

        override public int GetHashCode()
        {
            // _DCType is left out of the hash, so debtor and creditor rows with the same keys
            // share a hash while Equals still tells them apart.
            return Util.GetHashCode(_Group) * Util.GetHashCode(_InvGroup);
        }

        /// <summary>
        /// Both versions use the same layout in saveFields and loadFields.
        /// </summary>
        public int Version(int ClientAPIVersion) { return ClientAPIVersion < 68 ? 1 : 2; }
        public int ClassId() { return CLASSID;}

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // _DCType goes first because loadFields needs it to choose the key type for _Group;
            // the remaining 17 strings must stay in the order loadFields reads them.
            w.write(_DCType);
            Streaming.writeString(_Group, w);
            Streaming.writeString(_InvGroup, w);
            Streaming.writeString(_RevenueAccount, w);
            Streaming.writeString(_RevenueAccount1, w);
            Streaming.writeString(_RevenueAccount2, w);
            Streaming.writeString(_RevenueAccount3, w);
            Streaming.writeString(_RevenueAccount4, w);
            Streaming.writeString(_CostAccount, w);
            Streaming.writeString(_CostAccount1, w);
            Streaming.writeString(_CostAccount2, w);
            Streaming.writeString(_CostAccount3, w);
            Streaming.writeString(_CostAccount4, w);
            Streaming.writeString(_Vat, w);
            Streaming.writeString(_Vat1, w);
            Streaming.writeString(_Vat2, w);
            Streaming.writeString(_Vat3, w);
            Streaming.writeString(_Vat4, w);
        }

        public void loadFields (CustomReader r, int SavedWithVersion)
        {
            // Only versions up to 2 are accepted.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _DCType = r.readByte();
            // Type code 1 resolves the key against DebtorGroup; every other value uses
            // CreditorGroup.
            _Group = Streaming.ReadKeyStr(r, _DCType == 1 ? typeof(DebtorGroup) : typeof(CreditorGroup));
            _InvGroup = Streaming.ReadKeyStr(r, typeof(InvGroup));
            _RevenueAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount1 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _RevenueAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount1 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount2 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount3 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _CostAccount4 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat1 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat2 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat3 = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Vat4 = Streaming.ReadKeyStr(r, typeof(GLVat));
        }
    }
} /* EOF namespace */
