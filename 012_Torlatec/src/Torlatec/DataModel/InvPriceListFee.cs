/*
 * Holds a fee rule tied to a price list, an item or an account, with amount or percentage, amount
 * range, validity dates, text and option bits, streamed in one fixed layout. SetMaster fills the
 * key fields from whichever master it gets and resets the row id. One _Flags bit doubles as the
 * debtor or creditor type that selects the price list table when the key is read. DebtorPriceList
 * and CreditorPriceList fix that type for the two kinds of price list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
public class InvPriceListFee : TorlatecChildEntity, TorlatecStreamableEntity
{
    public const int CLASSID = 356;
    private int _CompanyId;
    public int _RowId;public byte _Flags;public string _PriceList;public string _Item;public string _Account;public double _Amount; public double _AmountFrom;public double _AmountTo;
    public DateTime _ValidFrom;public DateTime _ValidTo;public string _Text;
    /// <summary>
    /// A fee counts as linked once a price list key is present; an item master alone does not
    /// count.
    /// </summary>
    public bool MasterIsSet() { return Streaming.HasValue(_PriceList); }
    public Type GetMaster() { return typeof(InvPriceList); }
    /// <summary>
    /// Every accepted master kind resets _RowId to 0. A DCAccount master supplies its own price
    /// list key and type, while an item master sets only the item key.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity) 
    { 
        _CompanyId = MasterEntity.CompanyId;
        var m = MasterEntity as InvPriceList;
        if (m != null)
        {
            _DCType = m.__DCType();
            _PriceList = m._PriceList;
            _RowId = 0;
            return;
        }
        var i = MasterEntity as InvItem;
        if (i != null)
        {
            _Item = i._Item;
            _RowId = 0;
            return;
        }
        var a = MasterEntity as DCAccount;
        if (a != null)
        {
            _DCType = a.__DCType();
            _PriceList = a._PriceList;
            _RowId = 0;
        }
    }
    /// <summary>
    /// A clear bit 1 reads as type 1 (debtor) and a set bit as type 2 (creditor). Assigning 2 sets
    /// the bit and assigning 1 clears it.
    /// </summary>
    public int _DCType { get { return (_Flags & 1) != 0 ? 2 : 1; } set { _Flags = (byte)((_Flags & ~1) | (value != 1 ? 1 : 0)); } }
    public bool _IsPct { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
    public bool _Disable { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
    public bool _OnceOnly { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
    /// <summary>
    /// This bit is inverted: a clear bit 16 means credit notes are included, so a new fee with
    /// _Flags 0 includes them.
    /// </summary>
    public bool _InclCreditnotes { get { return (_Flags & 16) == 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 0 : 16)); } }
    public Type BaseEntityType() { return typeof(InvPriceListFee); }
    /// <summary>
    /// Fees are equal by row id and price list key when either row id is nonzero; otherwise only
    /// the same instance counts as equal.
    /// </summary>
    public override bool Equals(Object obj)
    {
        InvPriceListFee o = obj as InvPriceListFee;
        if (o != null)
        {
            if ((this._RowId != 0) || (o._RowId != 0))
                return this._RowId == o._RowId && this._PriceList == o._PriceList;

        }
        return ReferenceEquals(this, o);
    }
    public override int GetHashCode()
    {
        return _RowId; 
    }
    #region Streaming
    /// <summary>
    /// Only one layout exists, and loadFields refuses any saved version other than 1.
    /// </summary>
    public int Version(int ClientAPIVersion)
    {
        return 1;
    }
    public int ClassId() { return CLASSID; }
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(_RowId);
        w.write(_PriceList);
        w.write(_Item);
        w.write(_Account);
        w.writeByte(_Flags);
        Streaming.writeMoney(_Amount, w);
        Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountFrom), w);
        Streaming.writeMoney(Streaming.GetValueOrDefault(_AmountTo), w);
        Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidFrom), w);
        Streaming.writeSmallDate(Streaming.GetValueOrDefault(_ValidTo), w);
        w.write(_Text);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);
        _CompanyId = r.CompanyId;
        _RowId = (int)r.readNum();
        var PriceListType = (_DCType == 2) ? typeof(CreditorPriceList) : typeof(DebtorPriceList);
        _PriceList = Streaming.ReadKeyStr(r, PriceListType);
        _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
        _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));

        _Flags = r.readByte();
        _Amount = Streaming.readMoney32(r);
        _AmountFrom = Streaming.readMoney32Null(r);
        _AmountTo = Streaming.readMoney32Null(r);
        _ValidFrom = Streaming.readSmallDateNull(r);
        _ValidTo = Streaming.readSmallDateNull(r);
        _Text = Streaming.readString(r, 40);
    }
    #endregion
    public InvPriceListFee() : base() { }
    public int CompanyId { set { if (_CompanyId == 0) _CompanyId = value; } get { return _CompanyId; } }
    [Browsable(false)]
    public int RowId { get { return _RowId; } set { _RowId = value; } }
}
/// <summary>
/// Debtor price lists report type 1, which makes InvPriceList.ClassId return 29 and key lookups use
/// this type.
/// </summary>
public class DebtorPriceList : InvPriceList
{
    public const int CLASSID = 29;
    public override Type BaseEntityType() { return typeof(DebtorPriceList); }
    public override byte __DCType() { return 1; }
}
/// <summary>
/// Creditor price lists report type 2, which makes InvPriceList.ClassId return 30 and key lookups
/// use this type.
/// </summary>
public class CreditorPriceList : InvPriceList
{
    public const int CLASSID = 30;
    public override Type BaseEntityType() { return typeof(CreditorPriceList); }
    public override byte __DCType() { return 2; }
}
}
