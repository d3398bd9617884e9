/*
 * A line of a general-ledger report template: text, an account expression, layout values, and
 * eight style switches packed into one flags byte. Each line belongs to a GLReportTemplate through
 * _ReportRowId, which SetMaster fills in, and it is identified by that id together with its own
 * row id. Streaming uses one version, and saveFields and loadFields use the same fixed field
 * order.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{    
    public class GLReportLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        int _ReportRowId;
        protected internal int _RowId;
        public int _SaveTotal;
        public byte _FontSize;
        public Int16 _Indent;
        public Int16 _LineSpace;
        byte _Flags;
        public float _LineNumber;
        public string _Text;
        public string _Accounts;
        /// <summary>
        /// Each flag property owns one bit of _Flags: 1 expression sum, 2 bold, 4 italic, 8
        /// underline, 16 new line, 32 new page, 64 inverted sign, 128 hidden. The setters mask out
        /// their own bit first. For example, setting _Italic on flags 3 gives 7, and clearing _Bold
        /// after that gives 5.
        /// </summary>
        public bool _ExpressionSum { get { return (this._Flags & 1) != 0; } set { this._Flags = (byte)((this._Flags & ~1) | ((value == true) ? 1 : 0)); } }
        public bool _Bold { get { return (this._Flags & 2) != 0; } set { this._Flags = (byte)((this._Flags & ~2) | ((value) ? 2 : 0)); } }
        public bool _Italic { get { return (this._Flags & 4) != 0; } set { this._Flags = (byte)((this._Flags & ~4) | ((value) ? 4 : 0)); } }
        public bool _Underline { get { return (this._Flags & 8) != 0; } set { this._Flags = (byte)((this._Flags & ~8) | ((value) ? 8 : 0)); } }
        public bool _NewLine { get { return (this._Flags & 16) != 0; } set { this._Flags = (byte)((this._Flags & ~16) | ((value) ? 16 : 0)); } }
        public bool _NewPage { get { return (this._Flags & 32) != 0; } set { this._Flags = (byte)((this._Flags & ~32) | ((value) ? 32 : 0)); } }
        public bool _InvertSign { get { return (this._Flags & 64) != 0; } set { this._Flags = (byte)((this._Flags & ~64) | ((value) ? 64 : 0)); } }
        public bool _Hide { get { return (this._Flags & 128) != 0; } set { this._Flags = (byte)((this._Flags & ~128) | ((value) ? 128 : 0)); } }
        public bool HasValues() { return _Text != null || _Accounts != null || Streaming.HasValue(_SaveTotal) || Streaming.HasValue(_Indent); }
        public bool MasterIsSet() { return _ReportRowId != 0; }
        public Type GetMaster() { return typeof(GLReportTemplate); }
        /// <summary>
        /// The company is taken from any master, but only a GLReportTemplate sets the owner id;
        /// _RowId is then reset to 0.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var template = MasterEntity as GLReportTemplate;
            if (template != null)
            {
                _ReportRowId = template.RowId;
                _RowId = 0;
            }
        }
        /// <summary>
        /// When this line has a nonzero row id, two lines are equal if both row id and report id
        /// match. Hashing on _RowId alone keeps equal lines in the same bucket.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLReportLine record = obj as GLReportLine;
            if (record != null)
            {
                if (RowId != 0 || this._RowId != 0)
                    return this._RowId == record._RowId && this._ReportRowId == record._ReportRowId;
            }
            return (object)this == (object)record;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public Type BaseEntityType()
        {
            return typeof(GLReportLine);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return 88;
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            // There is no mask, so every field is written each time, and the order must match
            // loadFields exactly.
            w.writeNum(_ReportRowId);
            w.writeNum(_RowId);
            w.write(_LineNumber);
            w.writeByte(_Flags);
            w.writeNum(Streaming.GetValueOrDefault(_Indent));
            w.write(_Text);
            w.write(_Accounts);
            w.writeByte(_FontSize);
            w.writeNum(Streaming.GetValueOrDefault(_SaveTotal));
            w.writeNum(Streaming.GetValueOrDefault(_LineSpace));
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1) { VersionException.Exit(this, SavedWithVersion); }
            _CompanyId = r.CompanyId;
            _ReportRowId = (int)r.readNum();
            _RowId = (int)r.readNum();
            _LineNumber = r.readSingle();
            _Flags = r.readByte();
            // The current _Text and _Accounts are passed to readStringClientOrg with limits of 100
            // and 200 characters.
            _Indent = Streaming.readNum16Null(r);
            _Text = Streaming.readStringClientOrg(r, _Text, 100);
            _Accounts = Streaming.readStringClientOrg(r, _Accounts, 200);
            _FontSize = r.readByte();
            _SaveTotal = Streaming.readNum32Null(r);
            _LineSpace = Streaming.readNum16Null(r);
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int ReportRowId { get { return _ReportRowId; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
    }

}
