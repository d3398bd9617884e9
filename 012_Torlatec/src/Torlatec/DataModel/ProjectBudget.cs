/*
 * Holds one project budget header, links it to a Project master by project number, and streams its
 * fields through CustomWriter and CustomReader in a versioned binary layout. Version turns a
 * client API version into a format number, which saveFields uses to pick the fields it writes.
 * loadFields must read the same fields in the same order, and it refuses formats above 3. Two
 * settable flags and one read-only flag share the _Flags byte.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
namespace Torlatec.DataModel
{
    public class ProjectBudget : TorlatecChildEntity
    {
        
        int _CompanyId;
        int _RowId;
        public string _Project;
        public string _Group;
        public string _Name;
        public string _Comment;
        public DateTime _Created;
        public int _AnchorRowId;
        public byte _Revision;
        /// <summary>
        /// Bit 1 is _Current, bit 2 _Blocked and bit 4 _AnchorBudget; the whole byte is streamed
        /// unchanged.
        /// </summary>
        byte _Flags;
        
        #region Get Master/Child information

        public bool MasterIsSet()
        {
            return Streaming.HasValue(_Project);
        }

        public Type GetMaster()
        {
            return typeof(Project);
        }

        /// <summary>
        /// The company id is always copied, but the project number is taken only when the master is
        /// a Project; any other master type leaves _Project as it was.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var m = MasterEntity as Project;
            if (m != null)
                _Project = m._Number;
        }

        #endregion
        #region Get/Set Properties

        /// <summary>
        /// Clears bit 1 with 0xfe and ORs the new value back in, so the other bits keep their
        /// state; for example _Flags 6 set true gives 7, and 7 set false gives 6.
        /// </summary>
        public bool _Current { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & 0xfe) | (value ? 1 : 0)); } }

        public bool _Blocked { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & 0xfd) | (value ? 2 : 0)); } }

        public bool _AnchorBudget { get { return ((_Flags & 4) != 0); } }
        #endregion
        #region standard overrides and methods
        public Type BaseEntityType()
        {
            return typeof(ProjectBudget);
        }

        /// <summary>
        /// Once the other budget has a row id, budgets match on _RowId alone; if the other's row id
        /// is 0, only the same instance counts; null or another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ProjectBudget;
            if (other != null && other._RowId != 0)
                return _RowId == other._RowId;

            return (object)this == (object)other;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        #endregion
        /// <summary>
        /// Client API 90 and above gets format 3, 84 to 89 format 2, anything lower format 1.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 90)
                return 3;
            if (ClientAPIVersion >= 84)
                return 2;
            return 1;
        }

        public int ClassId()
        {
            return 116;
        }
         
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            Streaming.writeString(_Project, w);
            Streaming.writeString(_Group, w);
            w.write(_Name);
            w.write(_Comment);
            Streaming.writeSmallDate(_Created, w);
            w.write(_Flags);
            w.write(_Revision);
            // The anchor row id exists only from format 3; loadFields uses the same threshold, so
            // the two sides stay in step.
            if (SaveVersion >= 3)
                w.writeNum(Streaming.GetValueOrDefault(_AnchorRowId));
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any newer format is refused before a single field is read.
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _Group = Streaming.ReadKeyStr(r, typeof(ProjectBudgetGroup));
            _Name = Streaming.readStringClientOrg(r, _Name, 50);
            _Comment = Streaming.readStringClientOrg(r, _Comment, 100);
            _Created = Streaming.readSmallDate(r);
            _Flags = r.readByte();
            _Revision = r.readByte();
            if (SavedWithVersion >= 3)
                _AnchorRowId = Streaming.readNum32Null(r);
        }

        #region Get/Set Properties
        /// <summary>
        /// The company id can be set only while it is 0; later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion
    }
}
