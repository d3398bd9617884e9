using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class ScanEmailRejected : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId; // this is not passed over the network
        /// <summary>
        /// Get/Set Time for ScanEmailRejected.
        /// </summary>
        public DateTime _Time;
        /// <summary>
        /// Get/Set Sender for ScanEmailRejected.
        /// </summary>
        public string _Sender;
        /// <summary>
        /// Get/Set SendTo for ScanEmailRejected.
        /// </summary>
        public string _SendTo;
        /// <summary>
        /// Get/Set Subject for ScanEmailRejected.
        /// </summary>
        public string _Subject;
        /// <summary>
        /// Get/Set Error for ScanEmailRejected.
        /// </summary>
        public byte _Error;
        /// <summary>
        /// Retrives the BaseEntityType  for ScanEmailRejected.
        /// </summary>
        /// <returns>BaseEntityType as type</returns>
        public Type BaseEntityType()
        {
            return typeof(ScanEmailRejected);
        }
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">object</param>
        /// <returns>bool value</returns>
        public override bool Equals(object obj)
        {
            var other = obj as ScanEmailRejected;
            if (other != null)
            {
                // A time of DateTime.MinValue counts as unset. Two records compare by time only
                // when the other one's time is set; otherwise base equality decides.
                if (other._Time != DateTime.MinValue)
                    return _Time == other._Time;
            }
            return base.Equals(obj);
        }
        /// <summary>
        /// Retrives hash code for ScanEmailRejected.
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            // The hash uses only the time, so two records with the same time always share a hash
            // code.
            return _Time.GetHashCode();
        }
        /// <summary>
        /// This method is used internally. it set version for streaming attribute
        /// </summary>
        /// <param name="ClientAPIVersion">ClientAPIVersion of the entity</param>
        /// <returns></returns>
        public int Version(int ClientAPIVersion)
        {
            // Clients with an API version below 90 get format 1, which has no error byte; 90 and
            // above get format 2. For example, client 89 maps to 1 and client 90 maps to 2.
            return (ClientAPIVersion < 90) ? 1 : 2;
        }
        /// <summary>
        /// This method is used internally. It retrieves class id.
        /// </summary>
        /// <returns>returns class id</returns>
        public int ClassId()
        {
            return 396;
        }
        /// <summary>
        /// This method is used internally to save the specified ScanEmailRejected.
        /// </summary>
        /// <param name="w">writer</param>
        /// <param name="SaveVersion">version to save</param>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeSmallDateTime(_Time, w);
            w.write(_Sender);
            w.write(_SendTo);
            w.write(_Subject);
            // The error byte is written only in format 2 or later, so a format 1 stream holds just
            // the time and three strings.
            if (SaveVersion >= 2)
                w.writeByte(_Error);
        }
        /// <summary>
        /// This method is used internally to load the specified ScanEmailRejected.
        /// </summary>
        /// <param name="r">reader</param>
        /// <param name="SavedWithVersion">version to load</param>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only formats 1 and 2 can be read. A stream saved with a newer format is refused
            // before any field is read.
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            // The company id comes from the reader, not from the stream, because it is never
            // written.
            _CompanyId = r.CompanyId;
            _Time = StreamingManager.readSmallDateTime(r);
            _Sender = r.readString();
            _SendTo = r.readString();
            _Subject = r.readString();
            // This must mirror the write order. A format 1 stream has no error byte, so _Error
            // keeps its default of zero.
            if (SavedWithVersion >= 2)
                _Error = r.readByte();
        }
        /// <summary>
        /// This property is used internally. Get/Set CompanyId for ScanEmailRejected.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
