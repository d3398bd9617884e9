/*
 * Holds one row keyed by _DocRowId and _RowNo, with recipient lists, server, status, failure
 * count, message and optionally a file, and streams it with delta encoding. saveFields compares
 * each field with the previous record in the writer's clientParm, sets one modState bit per
 * difference, writes the key fields plus only the flagged ones, then stores itself as the next
 * reference. loadFields reads the same bits and copies every unflagged field from the reader's
 * clientParm record, so records must be read back in exactly the order they were written.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using System.Collections.Generic;

namespace Torlatec.DataModel
{
public class DCDocSendLog : TorlatecBaseEntity, TorlatecStreamableEntity
{
    protected int _CompanyId;
    public const int CLASSID = 402;

    public string _DCAccount;
    public byte _DCType;
    public int _DocRowId;
    public byte _RowNo;
    public DateTime _Date;
    public DateTime _DocDate;
    public int _Uid;
    public long _DocNumber;
    public CompanyLayoutType _DocType;
    public byte _Status;
    public byte _Flags;
    public string _Server;
    public string _To;
    public string _CC;
    public string _BCC;
    public byte _Fails;
    public string _Message;
    public FileextensionsTypes _Fileextenson;
    public string _File;

    public virtual System.Type BaseEntityType()
    {
        return typeof(DCDocSendLog);
    }

    public int Version(int ClientAPIVersion) { return ClientAPIVersion < 90 ? 1 : 2; }

    public int ClassId() { return CLASSID;}

    public override bool Equals (object obj)
    {
        DCDocSendLog other = obj as DCDocSendLog;
        if (other != null)
        {
            // Two records that both have row id 0 are equal only when they are the same instance,
            // so unsaved rows never match by key.
            if (other._DocRowId == 0 && this._DocRowId == 0)
                return object.ReferenceEquals(this, other);
            return _DocRowId == other._DocRowId && _RowNo == other._RowNo;
        }
        return object.ReferenceEquals (this, other);
    }
    public override int GetHashCode ()
    {
            // Multiplies the two key parts, so row 5 number 3 and row 15 number 1 both hash to 15,
            // and any record with _RowNo 0 hashes to 0; Equals still separates them.
            return _DocRowId * _RowNo;
    }

    /// <summary>
    /// Packs the log type into the low four bits of _Flags and keeps the high four; setting type 2
    /// on flags 0x35 gives 0x32.
    /// </summary>
    public DCDocType _LogType { get { return (DCDocType)(_Flags & 0x0f); } set { _Flags = (byte)((_Flags & 0xf0) | ((byte)value & 0x0f)); } }

    public void saveFields (CustomWriter w, int SaveVersion)
    {
        // Bits per changed field: 1 _DCAccount, 2 _DocDate, 4 _To, 8 _CC, 16 _Flags, 32 _DocType,
        // 64 _BCC, 128 _Status, 256 _Uid, 512 _Server, 1024 _Fails, 2048 _Message. If only _To and
        // _Status differ from the previous record, modState is 132.
        int modState;
        DCDocSendLog Rec = w.clientParm as DCDocSendLog;

        // Without a previous record modState becomes 0x07ff, all eleven comparison bits, so the
        // first record of a stream carries every field loadFields would otherwise copy from a
        // predecessor.
        if (Rec != null)
        {
            modState = 0;
            if (_DCAccount != Rec._DCAccount) modState |= 1;
            if (_DocDate != Rec._DocDate) modState |= 2;
            if (_To != Rec._To) modState |= 4;
            if (_CC != Rec._CC) modState |= 8;
            if (_Flags != Rec._Flags) modState |= 16;
            if (_DocType != Rec._DocType) modState |= 32;
            if (_BCC != Rec._BCC) modState |= 64;
            if (_Status != Rec._Status) modState |= 128;
            if (_Uid != Rec._Uid) modState |= 256;
            if (_Server != Rec._Server) modState |= 512;
            if (_Fails != Rec._Fails) modState |= 1024;
        }
        else modState = 0x07ff;
        // The message bit depends only on _Message being non-null, because loadFields sets it to
        // null rather than inheriting it when the bit is clear.
        if (_Message != null) modState |= 2048;

        w.writeNum(modState);

        w.writeNum(_DocRowId);
        w.write(_RowNo);
        Streaming.writeSmallDateTime(_Date, w);
        w.writeNum(_DocNumber);

        if ((modState & 0x0002) != 0)
            Streaming.writeSmallDate(_DocDate, w);
        if ((modState & 0x0004) != 0)
            w.write( _To);
        if ((modState & 0x0008) != 0)
            w.write( _CC);
        if ((modState & 0x0010) != 0)
            w.write( _Flags);
        if ((modState & 0x0040) != 0)
            w.write(_BCC);

        if ((modState & 0x0080) != 0)
            w.write(_Status);
        if ((modState & 0x0100) != 0)
            w.writeNum(_Uid);
        if ((modState & 0x0200) != 0)
            w.write(_Server);
        if ((modState & 0x0400) != 0)
            w.writeByte(Streaming.GetValueOrDefault(this._Fails));
        if ((modState & 0x0800) != 0)
            w.writeNotNullStr(_Message);

        // Account and document type are written after all other flagged fields; loadFields reads
        // them in the same position, with its optional file block between them.
        if ((modState & 0x0001) != 0) Streaming.writeString(_DCAccount, w);
        if ((modState & 0x0020) != 0) w.write((byte)_DocType);

        w.clientParm = this;
    }

    public void loadFields (CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion > 2)
            VersionException.Exit(this, SavedWithVersion);

        _CompanyId = r.CompanyId;
        DCDocSendLog Rec = r.clientParm as DCDocSendLog;

        // Fields are read in the order saveFields wrote them; for any clear bit the value comes
        // from Rec, which must then be non-null.
        var modStat = (int)r.readNum();

        _DocRowId = (int)r.readNum();
        _RowNo = r.readByte();
        this._Date = Streaming.readSmallDateTime(r);
        this._DocNumber = r.readNum();

        if ((modStat & 0x0002) != 0)
            this._DocDate = Streaming.readSmallDate(r);
        else
            this._DocDate = Rec._DocDate;

        if ((modStat & 0x0004) != 0)
            this._To = r.readString();
        else
            this._To = Rec._To;

        if ((modStat & 0x0008) != 0)
            this._CC = r.readString();
        else
            this._CC = Rec._CC;
        if ((modStat & 0x0010) != 0)
            this._Flags = r.readByte();
        else
            this._Flags = Rec._Flags;
        if ((modStat & 0x0040) != 0)
            this._BCC = r.readString();
        else
            this._BCC = Rec._BCC;

        if ((modStat & 0x0080) != 0)
            this._Status = r.readByte();
        else
            this._Status = Rec._Status;
        if ((modStat & 0x0100) != 0)
            this._Uid = (int)r.readNum();
        else
            this._Uid = Rec._Uid;
        if ((modStat & 0x0200) != 0)
            this._Server = r.readString();
        else
            this._Server = Rec._Server;
        if ((modStat & 0x0400) != 0)
            this._Fails = Streaming.readByteNull(r);
        else
            this._Fails = Rec._Fails;
        if ((modStat & 0x0800) != 0)
            this._Message = r.readString();
        else
            this._Message = null;

        if ((modStat & 0x0001) != 0) this._DCAccount = r.readString();
        else _DCAccount = Rec._DCAccount;

        // Bit 0x1000 adds a file extension byte and a memory block holding the file text, tried
        // first as compressed data.
        if ((modStat & 0x1000) != 0)
        {
            _Fileextenson = (FileextensionsTypes)r.readByte();
            var m = StreamingManager.readMemory(r);
            if (m != null)
            {
                try
                {
                    UnistreamReuse outstrm = Torlatec.ClientTools.Compression.UncompressStream(m);
                    _File = outstrm.readString();
                    outstrm.Release();
                }
                catch
                {
                    // If decompression throws, the same block is rewound and read as a plain
                    // string.
                    m.SetPosition(0);
                    _File = m.readString();
                }
            }
        }

        if ((modStat & 0x0020) != 0) this._DocType = (CompanyLayoutType)r.readByte();
        else this._DocType = Rec._DocType;
        r.clientParm = this;
    }

    public int CompanyId 
    {
        get { return _CompanyId; }
        // The setter only takes effect while the id is still 0; loadFields bypasses it and takes
        // the reader's company id directly.
        set { if (_CompanyId == 0) _CompanyId = value; }
    }
    public virtual byte __DCType() { return 0; }
} /* EOF class DCDocSendLog */
} /* EOF namespace */
