/*
 * Carries a company id, timestamp, account, text, count, value and flag as a streamable entity
 * with class id 185. saveFields and loadFields move these fields through StreamingManager and the
 * custom writer and reader. They must agree on field order, and only stream version 1 is written
 * or accepted. The company id is read-only in practice, because its setter discards the value.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class Serverlog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public int _CompanyId;
        public DateTime _Time;
        public int _Account;
        public string _Text;
        public int _Cnt;
        public long _Value;
        public bool _OpenExtra;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Type BaseEntityType()
        {
            return typeof(Serverlog);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public int Version(int ClientAPIVersion)
        {
            // Returns 1 whatever the client API version is; loadFields accepts only this version.
            return 1;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public int ClassId()
        {
            return 185;
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            // The setter ignores assignments, so only loadFields changes _CompanyId.
            set { }
        }

        /// <summary>
        /// The write order (company, account, text, value, time, flag, count) differs from the
        /// declaration order. loadFields reads in exactly this order, so a change to either method
        /// must be mirrored in the other.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_CompanyId, w);
            StreamingManager.writeNum(_Account, w);
            Streaming.writeString(_Text, w);
            StreamingManager.writeNum(_Value, w);
            StreamingManager.writeSmallDateTime(_Time, w);
            w.write(_OpenExtra);
            StreamingManager.writeNum(_Cnt, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            // readNum yields a long, so the int fields are narrowed by cast, while _Value keeps
            // the full long.
            _CompanyId = (int)StreamingManager.readNum(r);
            _Account = (int)StreamingManager.readNum(r);
            _Text = r.readString();
            _Value = StreamingManager.readNum(r);
            _Time = StreamingManager.readSmallDateTime(r);
            _OpenExtra = r.readBoolean();
            _Cnt = (int)StreamingManager.readNum(r);
        }
    }
}
