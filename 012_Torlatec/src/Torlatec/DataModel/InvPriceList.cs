/*
 * Describes a debtor or creditor price list: its key and name, validity dates, currency, margin,
 * sales charge, option bits and attachment bits. It streams them in a layout that grows with the
 * stream version, which Version picks from the client API level; saveFields and loadFields must
 * step through the fields in the same order. LoadPrices fetches the price lines once, caches them
 * in ItemPrices and shares one pending task among callers while the query runs. Equality and
 * hashing rest on the row number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using System.Threading.Tasks;
using UC = ZenmeTor.System;
namespace Torlatec.DataModel
{
public class InvPriceList : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName
{
    /// <summary>
    /// Bit 1 marks notes and bit 2 marks documents; these bits are streamed from version 4 on.
    /// </summary>
    byte AttachmentFlags;

    /// <summary>
    /// Zero for the base class. DebtorPriceList and CreditorPriceList override __DCType with 1 and
    /// 2, which choose the class id and the type used for cache and key lookups.
    /// </summary>
    private const byte _DCType = 0;
    private int _CompanyId;
    private short _RowNo;
    public DateTime _ValidFrom;
    public DateTime _ValidTo;
    public string _PriceList;public string _Name;public string _LinkToPricelist;
    /// <summary>
    /// Option bits are read through the _Active to _DiscountGroupFirst properties. The constructor
    /// sets 16, so a new list starts with _BestPrice on.
    /// </summary>
    private short _Flags;
    public byte _Currency;
    public double _MarginRatio;
    public double _SalesCharge;
    public double _ExchangeRate;
   
    [Browsable(false)]
    public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }

    [Browsable(false)]
    public string KeyStr { get { return _PriceList; } set { _PriceList = value; } }

    [Browsable(false)]
    public string KeyName { get { return _Name;} }

    [Browsable(false)]
    public string PropertyOfKeyStr { get { return "PriceList"; } }

    [Display(Name = "UpdatedAt", ResourceType = typeof(TorlatecClient.Pages.ZombieResource))]
    public DateTime UpdatedAt { get; set; }

    [Display(Name = "HasNotes", ResourceType = typeof(TorlatecClient.Pages.ZombieResource))]
    public bool HasNotes
    {
        get { return (AttachmentFlags & 1) != 0; }
        set { AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0)); }
    }

    [Display(Name = "HasDocs", ResourceType = typeof(TorlatecClient.Pages.ZombieResource))]
    public bool HasDocs
    {
        get { return (AttachmentFlags & 2) != 0; }
        set { AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0)); }
    }

    [Display(Name = "Attachment", ResourceType = typeof(TorlatecClient.Pages.ZombieResource))]
    public object Attachment { get; set; }

    public virtual byte __DCType() { return _DCType;}
    public virtual Type BaseEntityType() { return typeof(InvPriceList); }

    public bool _Active { get { return (_Flags & 1) != 0; } set { _Flags = (short) ((_Flags & ~ 1) | (value ? 1 : 0)); } }
    public bool _InclVat { get { return (_Flags & 2) != 0; } set { _Flags = (short)((_Flags & ~ 2) | (value ? 2 : 0)); } }
    public bool _RoundMargin { get { return (_Flags & 4) != 0; } set { _Flags = (short)((_Flags & ~ 4) | (value ? 4 : 0)); } }
    public bool _FirstMatch { get { return (_Flags & 8) != 0; } set { _Flags = (short)((_Flags & ~ 8) | (value ? 8 : 0)); } }
    public bool _BestPrice { get { return (_Flags & 16) != 0; } set { _Flags = (short)((_Flags & ~16) | (value ? 16 : 0)); } }
    public bool _UseDeliveryDate { get { return (_Flags & 32) != 0; } set { _Flags = (short)((_Flags & ~32) | (value ? 32 : 0)); } }
    public bool _PriceAndDiscount { get { return (_Flags & 64) != 0; } set { _Flags = (short)((_Flags & ~64) | (value ? 64 : 0)); } }
    public bool _DiscountGroupFirst { get { return (_Flags & 128) != 0; } set { _Flags = (short)((_Flags & ~128) | (value ? 128 : 0)); } }
    /// <summary>
    /// Lists are equal by row number when either has one; two lists with row 0 are equal only if
    /// they are the same instance.
    /// </summary>
    public override bool Equals(Object obj)
    {
        InvPriceList o = obj as InvPriceList;
        if (o != null)
        {
            if ((this._RowNo != 0) || (o._RowNo != 0))
                return this._RowNo == o._RowNo;
        }
        return ReferenceEquals(this, o);
    }
    public override int GetHashCode()
    {
        return _RowNo;
    }
    #region Streaming
    /// <summary>
    /// Maps the client API level to a stream version: below 77 gives 2, 77 to 79 gives 3, 80 to 87
    /// gives 4, 88 to 89 gives 5, 90 to 91 gives 6, and 92 and up gives 7. API 85 thus gets version
    /// 4.
    /// </summary>
    public int Version(int ClientAPIVersion)
    {
        return (ClientAPIVersion < 77) ? 2 : (ClientAPIVersion < 80) ? 3 : (ClientAPIVersion < 88) ? 4 : (ClientAPIVersion < 90) ? 5 : (ClientAPIVersion < 92) ? 6 : 7;
    }
    /// <summary>
    /// Creditor lists (type 2) use class id 30 and all others use 29, matching the subclass
    /// constants.
    /// </summary>
    public int ClassId() { return (__DCType() == 2) ? 30 : 29; }
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        StreamingManager.writeShortId(_RowNo, w);
        w.write(_PriceList);
        // From version 7 on, the flags are written as a short id; before that only their low byte
        // is written.
        if (SaveVersion >= 7)
            StreamingManager.writeShortId(_Flags, w);
        else
            w.writeByte((byte)_Flags);
        Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_ValidFrom), w);
        Streaming.writeSmallDateTime(Streaming.GetValueOrDefault(_ValidTo), w);
        Streaming.writeNum(Streaming.GetValueOrDefault(_Currency), w);
        Streaming.writeMoney(Streaming.GetValueOrDefault(_MarginRatio), w);
        // Version 6 adds the name ahead of the sales charge and attachment bits. Versions 3 to 5
        // write the charge, and versions 4 and 5 also write the attachment bits, in the same
        // relative order that loadFields reads them.
        if (SaveVersion >= 6)
        {
            w.write(_Name);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesCharge), w);
            w.writeByte(AttachmentFlags);
        }
        else
        {
            if (SaveVersion >= 3)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_SalesCharge), w);
            if (SaveVersion >= 4)
            {
                w.writeByte(AttachmentFlags);
            }
        }
        w.write(_LinkToPricelist);
        // The exchange rate is present only for a nonzero currency from version 5 on. loadFields
        // applies the same test, which depends on _Currency having been read first.
        if (_Currency != 0 && (SaveVersion >= 5))
            StreamingManager.writeDouble(_ExchangeRate, w);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion > 7) VersionException.Exit(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        _RowNo = StreamingManager.readShortId(r);
        // The subclass type decides which cache and which key table the row number and the linked
        // list key resolve against.
        var PriceListType = (__DCType() == 2) ? typeof(CreditorPriceList) : typeof(DebtorPriceList);
        // we read _PriceList and if it was stored in the cache, we can use it - no new mem alloc
        var cached = (InvPriceList)Company.GetRecordFromCache(_CompanyId, PriceListType, _RowNo) ?? this;
        _PriceList = Streaming.readString(r, cached._PriceList, 40);
        if (SavedWithVersion >= 7)
            _Flags = StreamingManager.readShortId(r);
        else
            _Flags = r.readByte();
        _ValidFrom = Streaming.readSmallDateTimeNull(r);
        _ValidTo = Streaming.readSmallDateTimeNull(r);
        _Currency = Streaming.readByteNull(r);
        _MarginRatio = Streaming.readMoney16Null(r);
        if (SavedWithVersion >= 6)
            _Name = Streaming.readString(r, cached._Name, 100);
        if (SavedWithVersion >= 3)
            _SalesCharge = Streaming.readMoney32Null(r);
        if (SavedWithVersion >= 4)
            AttachmentFlags = r.readByte();
        _LinkToPricelist = Streaming.ReadKeyStr(r, PriceListType);
        // Without a stored rate, the value is reset to 0 so that nothing carries over from an
        // earlier load into this instance.
        if (_Currency != 0 && (SavedWithVersion >= 5))
            _ExchangeRate = StreamingManager.readDouble(r);
        else
            _ExchangeRate = 0d;
    }
    #endregion
    public InvPriceList() : base() { _Flags = 16; }
    public int CompanyId { set { if (_CompanyId == 0) _CompanyId = value; } get { return _CompanyId; } }
    [Browsable(false)]
    public Currencies? CurrencyEnum { get { return _Currency > 0 ? (Currencies)_Currency : (Currencies?)null; } set { _Currency = value.HasValue ? (byte)value.Value : (byte)0; } }
    public IEnumerable<InvPriceListLineClient> ItemPrices { get; set; }

    /// <summary>
    /// Non-null only while a query started by LoadPrices is pending, which is what IsLoading
    /// reports.
    /// </summary>
    TaskCompletionSource<IEnumerable<InvPriceListLineClient>> tcs = null;
    public bool IsLoading() { return tcs != null; }
    /// <summary>
    /// Returns the pending task if a load is running, and an already completed task if ItemPrices
    /// is set. Otherwise it starts one query whose result is cached for later calls.
    /// </summary>
    public Task<IEnumerable<InvPriceListLineClient>> LoadPrices(UC.QueryAPI qapi)
    {
        var _tcs = this.tcs;
        if (_tcs != null)
            return _tcs.Task;
        _tcs = new TaskCompletionSource<IEnumerable<InvPriceListLineClient>>();

        // A cached result completes at once without storing the source, so IsLoading stays false.
        if (ItemPrices != null)
            _tcs.TrySetResult(this.ItemPrices);
        else
        {
            this.tcs = _tcs;
            // ForcePrimarySQL is switched off only while the query is issued, then restored to the
            // caller's value.
            var PrimarySQL = qapi.ForcePrimarySQL;
            qapi.ForcePrimarySQL = false;
            var loadTask = qapi.Query<InvPriceListLineClient>(this);
            qapi.ForcePrimarySQL = PrimarySQL;
            loadTask.ContinueWith((task) =>
            {
                // A failed or cancelled query clears tcs and passes the outcome on, so later calls
                // start a new query.
                if (task.IsFaulted || task.IsCanceled)
                {
                    this.tcs = null;
                    if (task.IsFaulted)
                        _tcs.TrySetException(task.Exception.InnerExceptions);
                    else
                        _tcs.TrySetCanceled();
                    return;
                }
                // Each line gets a back reference to this list before the lines are cached.
                var res = task.Result;
                if (res != null)
                {
                    for (int n = 0; n < res.Length; n++)
                        res[n].pList = this;
                }
                this.ItemPrices = res;
                // tcs is cleared before the result is published, so code resumed by the result
                // sees IsLoading as false.
                this.tcs = null;
                _tcs.TrySetResult(res);
            });
        }
        return _tcs.Task;
    }
}
}
