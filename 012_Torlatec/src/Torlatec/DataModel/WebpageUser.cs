/*
 * Records how often and when a web page was shown to a user. The record links to the page by its
 * row id and to the user by uid, login id and name. SetMaster fills the page side from a Webpage,
 * or the user side from a User or CompanyUserAccess. Streaming compresses runs of records: the
 * writer and the reader each keep the last record in clientParm, and the page and user parts are
 * written only when they differ from it. Records must therefore be loaded in the same sequence
 * they were saved.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public partial class WebpageUser : TorlatecChildEntity
    {
        private int _CompanyId;
        public Int32 _Uid;
        public Int32 _Webpage;
        public int _NumberOfShow;
        public string _UserName;
        public string _LoginId;
        public DateTime _FirstShow;
        public DateTime _LastShow;
        private byte _Flags;

        /// <summary>
        /// The record counts as linked once the page id has a value according to
        /// Streaming.HasValue; the user side is not checked.
        /// </summary>
        public bool MasterIsSet() { return Streaming.HasValue(_Webpage); }
        public System.Type GetMaster() { return typeof(Webpage); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // The company id is copied from every master before the type checks.
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as Webpage;
            if (master != null)
                _Webpage = master.RowId;
            else
            {
                var user = MasterEntity as User;
                if (user != null)
                {
                    _Uid = user.Uid;
                    _LoginId = user._LoginId;
                    _UserName = user._Name;
                }
                else
                {
                    var access = MasterEntity as CompanyUserAccess;
                    if (access != null)
                    {
                        _Uid = access._Uid;
                        _LoginId = access._LoginId;
                        _UserName = access._Name;
                    }
                }
            }
        }
    }

    public partial class WebpageUser : TorlatecStreamableEntity
    {
        public System.Type BaseEntityType() { return typeof(WebpageUser); }
        public override bool Equals(object obj)
        {
            var line = obj as WebpageUser;
            // Uid and page decide equality when either record has a uid; otherwise only the same
            // instance is equal.
            if (line != null && (line._Uid != 0 || _Uid != 0))
                return (_Uid == line._Uid && _Webpage == line._Webpage);
            else
                return ((object)this == (object)line);
        }
        public override int GetHashCode()
        {
            // Example: uid 4 and page 9 give 5*10 = 50; the +1 keeps a 0 id from zeroing the hash.
            return (_Uid +1) * (_Webpage+1);
        }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 361; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Bit 1 means the page id follows and bit 2 means the user fields follow. With no
            // previous record both are set (3). For example, a record with the same page but a
            // different user than the previous one gives flags 2.
            int flags = 0;
            var lastClient = w.clientParm as WebpageUser;
            if (lastClient != null)
            {
                if (_Webpage != lastClient._Webpage)
                    flags |= 1;
                if (_Uid != lastClient._Uid)
                    flags |= 2;
            }
            else
                flags = 3;

            // The flag byte comes first because loadFields needs it to know which optional parts
            // follow.
            w.writeByte((byte)flags);
            w.writeByte(_Flags);
            w.writeNum(_NumberOfShow);
            w.writeSmallDate(_FirstShow);
            w.writeSmallDate(_LastShow);
            if ((flags & 1) != 0)
            {
                w.writeNum(_Webpage);
            }
            if ((flags & 2) != 0)
            {
                w.writeNum(_Uid);
                w.write(_LoginId);
                w.write(_UserName);
            }
            // This record becomes the reference for the next one written through this writer.
            w.clientParm = this;
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            // The previous record is the one loadFields stored in the reader. Parts whose bit is
            // clear are copied from it, which is why saveFields writes flags 3 for the first
            // record of a run.
            var lastClient = r.clientParm as WebpageUser;
            byte flags = r.readByte();
            _Flags = r.readByte();
            _NumberOfShow = (short)r.readNum();
            _FirstShow = r.readSmallDate();
            _LastShow = r.readSmallDate();
            if ((flags & 1) != 0)
            {
                _Webpage = (int)r.readNum();
            }
            else
                _Webpage = lastClient._Webpage;

            if ((flags & 2) != 0)
            {
                _Uid = (int)r.readNum();
                _LoginId = r.readString();
                _UserName = r.readString();
            }
            else
            {
                _Uid = lastClient._Uid;
                _LoginId = lastClient._LoginId;
                _UserName = lastClient._UserName;
            }

            // Stores this record so the next load can take omitted parts from it.
            r.clientParm = this;
        }
        /// <summary>
        /// Set-once: the setter only takes a value while the company id is still 0.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
