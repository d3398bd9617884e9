/*
 * Holds a price row keyed by a creditor account and a price category, with invoice text, flags,
 * cost price and sales price, and writes and reads it in a fixed binary field order at a single
 * format version. A master entity fills one key per call to SetMaster, so both keys must be set
 * before MasterIsSet reports true. Equality and hashing are based on the same two keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;

namespace Torlatec.DataModel
{
    public class CreditorPrice : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public string _PrCategory;
        public string _Creditor;
        public string _InvoiceText;
        byte _Flags;
        public double _CostPrice;
        public double _SalesPrice;
        
        public bool MasterIsSet() { return (Streaming.HasValue(_PrCategory) && Streaming.HasValue(_Creditor)); }

        public Type GetMaster() { return typeof(Creditor); }
        /// <summary>
        /// Copies the company from the master, then fills only the key that matches the master's
        /// type: a PrCategory supplies _PrCategory and a Creditor supplies _Creditor. Any other
        /// type sets only the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
            var MstEntity = MasterEntity as PrCategory;
            if (MstEntity != null)
            {
                this._PrCategory = MstEntity._Number;
                return;
            }
            var _MstEntity = MasterEntity as Creditor;
            if (_MstEntity != null)
            {
                this._Creditor = _MstEntity._Account;
                return;
            }
        }
       
        public Type BaseEntityType()
        {
            return typeof(CreditorPrice);
        }
        /// <summary>
        /// When either side has a category, two prices are equal only if both the category and the
        /// creditor strings match. When neither has one, or obj is not a CreditorPrice, only the
        /// same instance counts as equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var other = (obj as CreditorPrice);
            if (other != null) {
                if (Streaming.HasValue(other._PrCategory) || Streaming.HasValue(_PrCategory))
                    return (_PrCategory == other._PrCategory && _Creditor == other._Creditor);
            }
           
            return this == other;
        }
        public override int GetHashCode()
        {
           return Util.GetHashCode(_PrCategory) * Util.GetHashCode(_Creditor);
        }
        public int Version(int ClientAPIVersion)
        {
                return 1;
        }
        /// <summary>
        /// The field order here must match loadFields exactly: creditor, category, flags, invoice
        /// text, cost, then sales.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion) {
            Streaming.writeString(_Creditor, w);
            Streaming.writeString(_PrCategory, w);
            w.write(_Flags);
            Streaming.writeString(_InvoiceText, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPrice), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPrice), w);
        }
       
        /// <summary>
        /// Only version 1 data is accepted; any other version goes to VersionException.Exit before
        /// a field is read.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion) {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            
            _CompanyId = r.CompanyId;
            _Creditor = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.Creditor));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(Torlatec.DataModel.PrCategory));
            _Flags = r.readByte();
            _InvoiceText = Streaming.readStringClientOrg(r, _InvoiceText, 50);
            _CostPrice = Streaming.readMoney32Null(r);
            _SalesPrice = Streaming.readMoney32Null(r);
        }
        
        public int ClassId() { return 199; }

        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set here only while it is still zero. SetMaster and loadFields
            // write the field directly and are not limited by this.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
    }
}
