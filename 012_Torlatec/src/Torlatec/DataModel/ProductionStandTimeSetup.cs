/*
 * Defines a production standard keyed by name, a child row that joins a standard to a production
 * category with cost and sales charges, and a further charge row under that pair. Each class
 * writes its fields to a CustomWriter in saveFields and reads them back in the same order in
 * loadFields, passing any saved version other than 1 to VersionException. PrStandard loads its
 * category rows through a QueryAPI once and keeps them, and callers that arrive during the query
 * share one pending task. PrStandardCategory keeps the last record written or read in the writer's
 * or reader's clientParm, so a repeated standard name is not written twice.
 */
using ZenmeTor.System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    public class PrStandard : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {

        public const int CLASSID = 96;
        private int _CompanyId;
        private short _RowNo;

        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string KeyName { get { return _Comment; } }
        public string PropertyOfKeyStr { get { return "Name"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public Type BaseEntityType()
        {
            return typeof(PrStandard);
        }

        /// <summary>
        /// Once either side has a non-zero row number, row numbers decide equality; two unsaved
        /// standards are equal only when they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as PrStandard;
            if (rec != null && (rec._RowNo != 0 || this._RowNo != 0))
                return this._RowNo == rec._RowNo;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return PrStandard.CLASSID;
        }

        public string _Name;
        public string _Comment;
        public ItemPriceCalcMethods _ItemPriceCalculation;

        byte _Flags;

        /// <summary>
        /// The field order here must match loadFields: row number, name, comment, flags byte, then
        /// the price calculation method as one byte.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);

            Streaming.writeString(_Name, w);
            Streaming.writeString(_Comment, w);
            w.write(_Flags);
            w.write((byte)_ItemPriceCalculation);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // Strings from a cached standard with the same company and row are passed to
            // readString, with this instance as the fallback; 30 and 100 are the lengths given for
            // the name and the comment.
            var c = (PrStandard)Company.GetRecordFromCache(_CompanyId, typeof(PrStandard), _RowNo) ?? this;
            _Name = Streaming.readString(r, c._Name, 30);
            _Comment = Streaming.readString(r, c._Comment, 100);
            _Flags = r.readByte();
            _ItemPriceCalculation = (ItemPriceCalcMethods)r.readByte();
        }

        public PrStandard()
        { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }

        IEnumerable<PrStandardCategoryClient> _Categories;
        public IEnumerable<PrStandardCategoryClient> Categories
        {
            get { return _Categories; }
            set { _Categories = value; }
        }
        /// <summary>
        /// Holds the completion source of the category query in flight and is null otherwise, which
        /// is what IsLoading reports.
        /// </summary>
        TaskCompletionSource<IEnumerable<PrStandardCategoryClient>> tcs;
        public bool IsLoading() => tcs != null;
        /// <summary>
        /// While a query runs, every caller gets the same pending task. When categories are already
        /// held, the caller gets a completed task. Otherwise one query starts and its result is
        /// kept in _Categories. A null query result leaves _Categories null, so the next call
        /// queries again.
        /// </summary>
        public Task<IEnumerable<PrStandardCategoryClient>> LoadCategories(ZenmeTor.System.QueryAPI qapi)
        {
            // Reading the field once into a local keeps the check and the returned task on the
            // same instance, even if the continuation clears tcs in the meantime.
            var tsc = tcs;
            if (tsc != null)
                return tsc.Task;
            tsc = new TaskCompletionSource<IEnumerable<PrStandardCategoryClient>>();
            if (_Categories != null)
                tsc.TrySetResult(_Categories);
            else
            {
                tcs = tsc;
                qapi.Query<PrStandardCategoryClient>(this).ContinueWith(q =>
                {
                    // If the query faulted or was cancelled, tcs is cleared and the returned task
                    // completes with the same outcome.
                    if (q.IsFaulted || q.IsCanceled)
                    {
                        tcs = null;
                        if (q.IsFaulted)
                            tsc.TrySetException(q.Exception.InnerExceptions);
                        else
                            tsc.TrySetCanceled();
                        return;
                    }
                    var arr = q.Result;
                    // _Categories is set before tcs is cleared, so a call arriving in between
                    // finds the cached list instead of starting a second query.
                    _Categories = arr;
                    tcs = null;
                    tsc.TrySetResult(arr);
                }, TaskContinuationOptions.None);
            }
            return tsc.Task;
        }
    }

    /// <summary>
    /// A child of PrStandard whose identity is the pair of standard name and category number.
    /// </summary>
    public class PrStandardCategory : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;

        public string _PrStandard;
        public string _PrCategory;
        public double _CostPctCharge;
        public double _CostAmountCharge;
        public double _SalesPctCharge;
        public double _SalesAmountCharge;
        byte _Flags;

        public bool MasterIsSet() => Streaming.HasValue(_PrStandard);
        public Type GetMaster() => typeof(PrStandard);
        /// <summary>
        /// Each master type fills its own half of the key; any other master type only sets the
        /// company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is PrStandard prStandard)
                _PrStandard = prStandard._Name;
            else if (MasterEntity is PrCategory prCategory)
                _PrCategory = prCategory._Number;
        }

        public Type BaseEntityType()
        {
            return typeof(PrStandardCategory);
        }

        /// <summary>
        /// The argument's standard key chooses the rule: if it is set, both key strings are
        /// compared; otherwise only the same instance is equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            var rec = obj as PrStandardCategory;
            if (rec != null && rec._PrStandard != null)
                return this._PrStandard == rec._PrStandard && this._PrCategory == rec._PrCategory;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            // The two key hashes are multiplied, so records with equal keys get equal hashes, as
            // Equals requires.
            return Torlatec.Common.Utility.Util.GetHashCode(_PrStandard) * Torlatec.Common.Utility.Util.GetHashCode(_PrCategory);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 105;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // clientParm holds the record written just before on this writer; when its standard
            // matches, a single zero byte replaces the name, so records must be saved and loaded
            // in the same sequence. For the first record prev is null, so the name is written
            // unless it is also null.
            PrStandardCategory prev = w.clientParm as PrStandardCategory;
            if (prev?._PrStandard != _PrStandard)
                Streaming.writeString(_PrStandard, w);
            else
                w.writeByte0();

            Streaming.writeString(_PrCategory, w);

            w.write(_Flags);
            // The four charges go in the order cost percent, cost amount, sales percent, sales
            // amount, which loadFields reads back with readMoney32Null.
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostPctCharge), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_CostAmountCharge), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesPctCharge), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesAmountCharge), w);
            // Set last so that the next record on this writer compares against this one.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            var prev = r.clientParm as PrStandardCategory;
            _PrStandard = Streaming.ReadKeyStr(r, typeof(PrStandard));
            // When no standard key comes back, the previous record read on this reader supplies
            // it, mirroring the repeat case in saveFields.
            if (_PrStandard == null && prev != null)
                _PrStandard = prev._PrStandard;
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            _Flags = r.readByte();
            _CostPctCharge = Streaming.readMoney32Null(r);
            _CostAmountCharge = Streaming.readMoney32Null(r);
            _SalesPctCharge = Streaming.readMoney32Null(r);
            _SalesAmountCharge = Streaming.readMoney32Null(r);
            r.clientParm = this;
        }

        public PrStandardCategory()
        { }

        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        public void SetFlags(byte flags)
        {
            _Flags = flags;
        }
    }

    /// <summary>
    /// A charge row under a PrStandardCategory, identified by its row id together with the standard
    /// and category it copies from that master.
    /// </summary>
    public class PrStandardCategoryCharge : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        protected internal int _RowId;

        public string _PrStandard;
        public string _PrCategory;
        public string _Name;
        byte _Flags;
        public double _Value;

        public bool MasterIsSet() => Streaming.HasValue(_PrCategory);
        public Type GetMaster() => typeof(PrStandardCategory);
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is PrStandardCategory prStandardCategory)
            {
                _PrCategory = prStandardCategory._PrCategory;
                _PrStandard = prStandardCategory._PrStandard;
            }
        }

        /// <summary>
        /// The charge type sits in the two low bits of _Flags, and the setter keeps the upper six
        /// bits. With _Flags 0x0D, assigning 2 gives (0x0D &amp; 0xFC) | 2 = 0x0E, and a value of 5
        /// is masked to 1.
        /// </summary>
        public PrCategoryChargeType _ChargeType { get { return (PrCategoryChargeType)(_Flags & 3); } set { _Flags = (byte)((_Flags & 0xfc) | ((byte)value & 3)); } }

        public Type BaseEntityType()
        {
            return typeof(PrStandardCategoryCharge);
        }

        public override bool Equals(Object obj)
        {
            var rec = obj as PrStandardCategoryCharge;
            // Once either row id is non-zero, the standard and category must also match; two
            // unsaved charges are equal only when they are the same instance.
            if (rec != null && (rec._RowId != 0 || this._RowId != 0))
                return this._RowId == rec._RowId && this._PrStandard == rec._PrStandard && this._PrCategory == rec._PrCategory;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 100;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);

            Streaming.writeString(_PrStandard, w);
            Streaming.writeString(_PrCategory, w);

            Streaming.writeMoney(_Value, w);
            w.write(_Name);
            w.write(_Flags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();

            _PrStandard = Streaming.ReadKeyStr(r, typeof(PrStandard));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            
            _Value = Streaming.readMoney(r);
            // The prior text passed to readStringClientOrg is this instance's own _Name, not a
            // cached record's; 40 is the length given.
            _Name = Streaming.readStringClientOrg(r, _Name, 40);
            _Flags = r.readByte();
        }

        public PrStandardCategoryCharge()
        { }

        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public void SetFlags(byte flags)
        {
            _Flags = flags;
        }
    }
}
