/*
 * Holds one packaging line of a posted invoice journal and streams it in a compact delta form.
 * saveFields and loadFields share the previous record through the writer's and reader's
 * clientParm. A leading bitmask marks only the fields that differ from that record, and the rest
 * are copied from it, so both sides must handle records in the same order. SetMaster links a line
 * to its invoice, and SetReporting derives the reporting group from the category.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
public class InvPackagingTrans : TorlatecChildEntity, TorlatecStreamableEntity
{
    public const int CLASSID = 364;
    /// <summary>
    /// _Flags packs boolean options, with bit 1 read as _Consumer. _Weight is streamed as a whole
    /// number of ten-thousandths, and _Reporting is not streamed but set by SetReporting.
    /// </summary>
    private int _CompanyId;public int _LineNumber;public double _Weight;public int _JournalPostedId;public InvPackagingCategoryEnum _Category;public InvPackagingType _Packaging;public InvPackagingWasteSortingType _WasteSorting;public InvPackagingRateLevel _PackagingRateLevel;public ReportingType _Reporting;public byte _Flags;public string _Item;public CountryCode _Country;public DateTime _Date;
    public bool MasterIsSet() { return (_JournalPostedId != 0); }
    public Type GetMaster() { return typeof(ClientTools.DataModel.DebtorInvoiceClient); }
    /// <summary>
    /// The company id is taken from any master, but the journal id and date only when the master is
    /// a DCInvoice; other masters leave them unchanged.
    /// </summary>
    public void SetMaster(TorlatecBaseEntity MasterEntity) 
    {
        _CompanyId = MasterEntity.CompanyId;
        var m = MasterEntity as DCInvoice;
        if (m != null) 
        {
            _JournalPostedId = m._JournalPostedId;
            _Date = m._Date;
        }
    }
    public bool _Consumer { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~ 1) | (value ? 1 : 0)); } }
    public Type BaseEntityType() { return typeof(InvPackagingTrans); }
    /// <summary>
    /// Two lines are equal by line number and journal id when either has a journal id; when both
    /// ids are zero, only the same instance counts as equal, so unsaved lines never merge.
    /// </summary>
    public override bool Equals(Object obj)
    {
        InvPackagingTrans o = obj as InvPackagingTrans;
        if (o != null)
        {
            if ((this._JournalPostedId != 0) || (o._JournalPostedId != 0))
                return this._LineNumber == o._LineNumber && this._JournalPostedId == o._JournalPostedId;

        }
        return ReferenceEquals(this, o);
    }
    /// <summary>
    /// Lines with journal id 0 all hash to 0, which stays consistent with Equals because such lines
    /// are equal only to themselves.
    /// </summary>
    public override int GetHashCode()
    {
        return _LineNumber * _JournalPostedId; 
    }
    #region Streaming
    public int Version(int ClientAPIVersion)
    {
        return (ClientAPIVersion < 94) ? 1 : 2;
    }
    public int ClassId() { return CLASSID; }
    public void saveFields(CustomWriter w, int SaveVersion)
    {
        // org is the record written just before this one, or null for the first. Each set bit in
        // properties marks a field written after the fixed part; for example, if only _Packaging
        // differs from org, properties is 8 and only that byte follows the item key.
        var org = w.clientParm as InvPackagingTrans;
        int properties;
        if (org != null)  
        {
            properties = 0;
            if (org._Date != _Date)
                properties |= 1;
            if (org._JournalPostedId != _JournalPostedId)
                properties |= 2;
            if (org._Category != _Category)
                properties |= 4;
            if (org._Packaging != _Packaging)
                properties |= 8;
            if (org._WasteSorting != _WasteSorting)
                properties |= 16;
            if (org._PackagingRateLevel != _PackagingRateLevel)
                properties |= 32;
            if (org._Flags != _Flags)
                properties |= 64;
            if (org._Country != _Country)
                properties |= 128;
        }
        else 
        {
            // With no previous record, date and journal id are always written. The other fields
            // are written only when nonzero, because the reader keeps its own values, zero on a
            // new instance, for absent bits.
            properties = 1+2;
            if (_Category != 0)
                properties |= 4;
            if (_Packaging != 0)
                properties |= 8;
            if (_WasteSorting != 0)
                properties |= 16;
            if (_PackagingRateLevel != 0)
                properties |= 32;
            if (_Flags != 0)
                properties |= 64;
            if (_Country != 0)
                properties |= 128;
        }
        w.writeByte((byte)properties);
        w.writeNum(_LineNumber);
        // Weight is scaled to a whole number, so 1.25 is written as 12500 and read back as 12500 /
        // 10000.
        w.writeNum(NumberConvert.ToLong(_Weight * 10000d));
        // The item key is written only from version 2 on, as loadFields reads it only from
        // version 2 on.
        if (SaveVersion >= 2)
            w.write(_Item);
        if ((properties & 1) != 0)
            Streaming.writeSmallDate(_Date, w);
        if ((properties & 2) != 0)
            w.writeNum(_JournalPostedId);
        if ((properties & 4) != 0)
            w.writeByte((byte)_Category);
        if ((properties & 8) != 0)
            w.writeByte((byte)_Packaging);
        if ((properties & 16) != 0)
            w.writeByte((byte)_WasteSorting);
        if ((properties & 32) != 0)
            w.writeByte((byte)_PackagingRateLevel);
        if ((properties & 64) != 0)
            w.writeByte(_Flags);
        if ((properties & 128) != 0)
            w.writeByte((byte)_Country);
        // This record becomes the reference that the next record written through the same writer
        // is compared against.
        w.clientParm = this;
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion > 2) VersionException.Exit(this, SavedWithVersion);
        // Absent fields are copied from the previously read record, or kept as this instance's own
        // values for the first record.
        var org = r.clientParm as InvPackagingTrans ?? this;
        _CompanyId = r.CompanyId;
        var properties = r.readByte();
        _LineNumber = (short)r.readNum();
        _Weight = r.readNum() / 10000d;
        if (SavedWithVersion >= 2)
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
        if ((properties & 1) != 0)
            _Date = Streaming.readSmallDate(r);
        else
            _Date = org._Date;
        if ((properties & 2) != 0)
            _JournalPostedId = (int)r.readNum();
        else
            _JournalPostedId = org._JournalPostedId;
        if ((properties & 4) != 0)
            _Category = (InvPackagingCategoryEnum)r.readByte();
        else
            _Category = org._Category;
        if ((properties & 8) != 0)
            _Packaging = (InvPackagingType)r.readByte();
        else
            _Packaging = org._Packaging;
        if ((properties & 16) != 0)
            _WasteSorting = (InvPackagingWasteSortingType)r.readByte();
        else
            _WasteSorting = org._WasteSorting;
        if ((properties & 32) != 0)
            _PackagingRateLevel = (InvPackagingRateLevel)r.readByte();
        else
            _PackagingRateLevel = org._PackagingRateLevel;
        if ((properties & 64) != 0)
            _Flags = r.readByte();
        else
            _Flags = org._Flags;
        if ((properties & 128) != 0)
            _Country = (CountryCode)r.readByte();
        else
            _Country = org._Country;
        r.clientParm = this;
    }
    #endregion
    /// <summary>
    /// The company id can be set only while it is still zero; later assignments are ignored.
    /// </summary>
    public int CompanyId { set { if (_CompanyId == 0) _CompanyId = value; } get { return _CompanyId; } }
    /// <summary>
    /// Maps category ranges to a reporting group: below 40 gives Packing, 40 to 59 Batteries, 60 to
    /// 79 Electronic, and 80 and up OneTimeUsePlastic. A category of 45 therefore gives Batteries.
    /// </summary>
    public void SetReporting()
    {
        if ((int)_Category < 40)
            _Reporting = ReportingType.Packing;
        else if ((int)_Category < 60)
            _Reporting = ReportingType.Batteries;
        else if ((int)_Category < 80)
            _Reporting = ReportingType.Electronic;
        else
            _Reporting = ReportingType.OneTimeUsePlastic;
    }
}
}
