using System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Contains log of operations, updates, deletes, inserts, import etc.
    /// </summary>
    public partial class UserOperationLog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Log is always associated with a specific Company - but can also be associated with an administrative user</summary>
        public int _CompanyId;
        /// <summary>
        /// The user author of the last modification */
        /// </summary>
        public int _Uid;
        /// <summary>
        /// Server timestamp, when the operation was performed */
        /// </summary>
        public DateTime _Time;
        /// <summary>
        /// Defined by TorlatecClient.CRUDOperations, which are normally the Action taken to the record,
        /// however if the _Operations field has a value below 255 it is considered to be a UserUpdateLog operation
        /// In that case 256 is added to conver the value into UserUpdateLog.OpTyp2023 enumeration
        /// </summary>
        public int _Operation;
        /// <summary>
        /// From which source - web, user, backup, system, R-client etc. TorlatecClient.RecTypes
        /// </summary>
        public short _Origin;
        /// <summary>
        /// Duration that operation took - used to track performance */
        /// </summary>
        public short _Duration;
        /// <summary>
        /// Returncode that the server method returned */
        /// </summary>
        public short _RetVal;
        /// <summary>
        /// When iterating a group og records using the same operation, _Count contains the number of
        /// iterations. This way many records can be compressed into a single record in the log
        /// </summary>
        public short _Count;
        /// <summary>
        /// In case a method is called with a single argument the value can be saved here for tracking purpose
        /// </summary>
        public int _LogArg;
        /// <summary>
        /// Just to make it easier to identify which user using the account. Not saved, but returned to the client
        /// </summary>
        public string _UserName;

        public System.Type BaseEntityType()
        {
            return typeof(UserOperationLog);
        }

        #region StreamVersion Load & Save methods

        /// <summary>
        /// Maps the client API version to the stream version: below 70 gives 1, 70 to 90 give 2,
        /// and 91 or later gives 3.
        /// </summary>
        public int Version(Int32 ClientAPIVersion)
        {
            if (ClientAPIVersion < 91)
            {
                if (ClientAPIVersion < 70)
                    return 1;
                return 2;
            }
            return 3;
        }

        public int ClassId() { return 104; }

        /// <summary>
        /// Delta encoding against the previous log record on the same writer. Each SaveFlags bit
        /// marks a field that follows: 1 uid and name, 2 company, 4 origin, 8 duration, 20 hex log
        /// arg, 40 hex return value, 80 hex count. Fields without a bit are copied from the
        /// previous record on load.
        /// </summary>
        public void saveFields(CustomWriter w, Int32 SaveVersion)
        {
            int SaveFlags = 0;
            var previous = w.clientParm as UserOperationLog;
            if (previous != null)
            {
                // build a save byte (hopefully normally zero. benefit is not streaming anything. w
                if (_Uid != previous._Uid)
                    SaveFlags |= 0x1;
                if (_CompanyId != previous._CompanyId)
                    SaveFlags |= 0x02;
                if (_Origin != previous._Origin)
                    SaveFlags |= 0x04;
                if (_Duration != previous._Duration)
                    SaveFlags |= 0x08;
                if (_LogArg != previous._LogArg)
                    SaveFlags |= 0x20;
                if (_RetVal != previous._RetVal)
                    SaveFlags |= 0x40;
            }
            else if (SaveVersion >= 3) // first UserOperationLog always contains everything; so clients can operate stateless
                SaveFlags = (0x1 | 0x2 | 0x04 | 0x08 | 0x20 | 0x40);
            else
                SaveFlags = (0x1 | 0x2 | 0x04 | 0x08 | 0x10 | 0x20 | 0x40);

            // Count is sent only from version 2 on; when absent, the loader sets it to 0 rather
            // than copying it.
            if (_Count != 0 && SaveVersion >= 2)
                SaveFlags |= 0x80;

            // Only the low byte of the operation is written. Bit 10 hex tells the loader to add
            // 256 back, so 300 is sent as 44 with the bit set. Values of 512 or more do not
            // round-trip.
            if (_Operation > 255)
                SaveFlags |= 0x10;

            w.write((byte)SaveFlags);
            StreamingManager.writeSmallDateTime(_Time, w);
            w.write((byte)_Operation);
            if ((SaveFlags & 0x1) != 0)
            {
                w.writeNum(_Uid);
                Streaming.writeString(_UserName, w);
            }
            if ((SaveFlags & 0x2) != 0)
                w.writeNum(_CompanyId);
            if ((SaveFlags & 0x4) != 0)
                w.writeNum(_Origin);
            if ((SaveFlags & 0x8) != 0)
                w.writeNum(_Duration);
            if ((SaveFlags & 0x10) != 0 && SaveVersion < 3)
                w.writeNum(0);
            if ((SaveFlags & 0x20) != 0)
                w.writeNum(_LogArg);
            if ((SaveFlags & 0x40) != 0)
                w.writeNum(_RetVal);
            if ((SaveFlags & 0x80) != 0)
                w.writeNum(_Count);
            // This must be the last step, so the next record is compared against this one.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, Int32 SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            var b = r.readByte();
            _Time = StreamingManager.readSmallDateTime(r);
            _Operation = r.readByte();
            // When any field bit is clear this needs a previous record, which the first record of
            // a stream always provides a reason to avoid by carrying every field.
            var previous = r.clientParm as UserOperationLog;

            if ((b & 0x1) != 0)
            {
                _Uid = (int)r.readNum();
                _UserName = r.readString();
            }
            else
            {
                _Uid = previous._Uid;
                _UserName = previous._UserName;
            }
            if ((b & 0x2) != 0)
                _CompanyId = (int)r.readNum();
            else
                _CompanyId = previous._CompanyId;
            if ((b & 0x4) != 0)
                _Origin = Streaming.readNum16Null(r);
            else
                _Origin = previous._Origin;
            if ((b & 0x8) != 0)
                _Duration = Streaming.readNum16Null(r);
            else
                _Duration = previous._Duration;
            // This restores the operation value above 255. It must run after _Operation has been
            // read from its byte.
            if ((b & 0x10) != 0)
            {
                if (SavedWithVersion < 3)
                    r.readNum();
                else
                    _Operation |= 256;
            }
            if ((b & 0x20) != 0)
                _LogArg = Streaming.readNum32Null(r);
            else
                _LogArg = previous._LogArg;
            if ((b & 0x40) != 0)
                _RetVal = Streaming.readNum16Null(r);
            else
                _RetVal = previous._RetVal;
            if ((b & 0x80) != 0)
                _Count = Streaming.readNum16Null(r);
            else
                _Count = 0;
            r.clientParm = this;
        }
        #endregion

        public UserOperationLog() { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #region Simple properties
        #endregion
    }

}
