/*
 * Holds a standard variant definition: code, name, flag byte, variant count and up to five variant
 * names, plus a lazily loaded, sorted list of its combinations. LoadCombinations fetches that list
 * once through QueryAPI and caches it in _Combinations, and concurrent callers share the same
 * pending task. Version maps a client API version to save format 1, 2 or 3, and saveFields and
 * loadFields must write and read fields in the same order for the chosen format.
 */
using Torlatec.Common;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Torlatec.DataModel
{
    public class InvStandardVariant : TorlatecBaseEntity, IdKeyName, IRowId
    {
		public const int CLASSID = 138;
        #region Constructor
		public InvStandardVariant() : base() {}

        int _RowId;
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        int _CompanyId;
        /// <summary>
        /// Write-once: the setter only takes effect while the id is still 0, so a record cannot be
        /// moved to another company after it has been assigned one.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public string _Code;
        public string _Name;
        public byte _Flags;

        public byte _Nvariants;
        public string _Variant1Name;
        public string _Variant2Name;
        public string _Variant3Name;
        public string _Variant4Name;
        public string _Variant5Name;

        IEnumerable<InvStandardVariantCombiClient> _Combinations;
        public IEnumerable<InvStandardVariantCombiClient> Combinations { get { return _Combinations; } set { _Combinations = value; } }
        
        public string KeyStr { get { return _Code; } set { _Code = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        /// <summary>
        /// Non-null only while a combination query is running, and IsLoading reports exactly that.
        /// </summary>
        TaskCompletionSource<IEnumerable<InvStandardVariantCombiClient>> tcs;
        public bool IsLoading() { return tcs != null; }
        /// <summary>
        /// Combinations are returned from the cache when present; otherwise a single query is
        /// started with this record as its master.
        /// </summary>
        public Task<IEnumerable<InvStandardVariantCombiClient>> LoadCombinations(QueryAPI qapi)
        {
            // A query is already running, so later callers get the same task instead of starting a
            // second query.
            var t = tcs;
            if (t != null)
                return t.Task;
            t = new TaskCompletionSource<IEnumerable<InvStandardVariantCombiClient>>();
            // The cached list yields an already completed task, and tcs stays null because nothing
            // is pending.
            if (_Combinations != null)
                t.TrySetResult(_Combinations);
            else
            {
                tcs = t;
                qapi.Query<InvStandardVariantCombiClient>(this).ContinueWith((e) =>
                {
                    // On failure or cancellation tcs is cleared first, so a later call can start a
                    // fresh query instead of reusing the failed task.
                    if (e.IsFaulted || e.IsCanceled)
                    {
                        tcs = null;
                        if (e.IsCanceled) t.TrySetCanceled(); else t.TrySetException(e.Exception.InnerExceptions);
                        return;
                    }
                    var arr = e.Result;
                    _Combinations = arr;
                    if (arr != null)
                    {
                        // The result converts to the base array type by array covariance, so
                        // Array.Sort reorders the same array that was just stored in
                        // _Combinations.
                        InvStandardVariantCombi[] arr1 = arr;
                        Array.Sort(arr1, new InvStandardVariantCombiSort());
                    }
                    // Cleared before the result is published, so continuations already see
                    // IsLoading() as false.
                    tcs = null;
                    t.TrySetResult(arr);
                });
            }
            return t.Task;
        }
        #endregion
        #region Properties
        #region Flags
        public bool _AllowAllCombinations
        {
            // Bit 0x01 of _Flags; for example, setting it to true on 0x06 gives 0x07, and setting
            // it to false on 0x07 gives 0x06 again, leaving the other bits alone.
            get { return (_Flags & 0x01) != 0; }
            set { _Flags = (byte) ((_Flags & ~0x01) | (value ? 0x01 : 0)); }
        }
        #endregion
        #endregion
        #region Overrides
        public Type BaseEntityType()
        {
            return typeof(InvStandardVariant);
        }

        #region Methods

        /// <summary>
        /// Saved records (either row id non-zero) compare by row id; two unsaved records with row
        /// id 0 are equal only when they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is InvStandardVariant rec && (rec._RowId!= 0 || _RowId!=0))
                return _RowId == rec._RowId;
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        #endregion
        #region Backup and restore
        /// <summary>
        /// For example, API 76 gives format 1, API 80 gives 2, and API 86 or later gives 3.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 77)
				return 1;
            if (ClientAPIVersion < 86)
				return 2;
			return 3;
        }
        public int ClassId()
        {
            return CLASSID;
		}
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Format 3 writes the row id as a variable-length number; older formats truncate it to
            // a short id.
            if (SaveVersion >= 3)
                w.writeNum(_RowId);
            else
                StreamingManager.writeShortId((short)_RowId, w);
            Streaming.writeString(_Code, w);
            Streaming.writeString(_Name, w);
            w.writeByte(_Flags);
            // The variant count and all five names, including empty ones, are written only from
            // format 2 on.
            if (SaveVersion >= 2)
            {
                w.writeByte(_Nvariants);
                Streaming.writeString(_Variant1Name, w);
                Streaming.writeString(_Variant2Name, w);
                Streaming.writeString(_Variant3Name, w);
                Streaming.writeString(_Variant4Name, w);
                Streaming.writeString(_Variant5Name, w);
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3)
                throw new VersionException(this, SavedWithVersion);
            // The company comes from the reader, not from the stream.
            _CompanyId = r.CompanyId;
            if (SavedWithVersion >= 3)
                _RowId = (int)r.readNum();
            else
                _RowId = StreamingManager.readShortId(r);

            // A cached copy of the same row, if there is one, supplies the previous string values
            // passed to each read; otherwise this instance's own values are used.
            var ob_cached=(InvStandardVariant)Company.GetRecordFromCache(_CompanyId, typeof(InvStandardVariant), _RowId);

            var ob = ob_cached ?? this;

            _Code = Streaming.readString(r, ob._Code, 20);
            _Name = Streaming.readString(r, ob._Name, 40);
            _Flags = Streaming.readByteNull(r);
            // Streams from format 1 carry no variant data, so these fields keep their current
            // values.
            if (SavedWithVersion >= 2) {
                _Nvariants = Streaming.readByteNull(r);
                _Variant1Name = Streaming.readString(r, ob._Variant1Name, 20);
                _Variant2Name = Streaming.readString(r, ob._Variant2Name, 20);
                _Variant3Name = Streaming.readString(r, ob._Variant3Name, 20);
                _Variant4Name = Streaming.readString(r, ob._Variant4Name, 20);
                _Variant5Name = Streaming.readString(r, ob._Variant5Name, 20);
            }
        }
        #endregion
        #endregion
    }
}
