/*
 * Holds an employee calendar keyed by its calendar code, with a name, a short row number and a
 * flags byte whose two low bits mark it as default and as blocked. saveFields writes the row
 * number, code, name and flags, and loadFields reads them in the same order, taking prior string
 * values from a cached calendar with the same company and row. LoadLines fetches the calendar's
 * lines through a QueryAPI once and keeps them in CalendarLines. Callers that arrive while the
 * query runs share its task.
 */
using ZenmeTor.System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    public class TMEmpCalendar : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName, IdKey, IRowId
    {
        public const int CLASSID = 224;
        private int _CompanyId;
        private short _RowNo;

        public string _Calendar;
        public string _Name;

        public int RowId { get { return _RowNo; } set { _RowNo = (short)value; } }
        public string KeyStr { get { return _Calendar; } set { _Calendar = value; } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Calendar"; } }

        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        byte _Flags;

        public Type BaseEntityType()
        {
            return typeof(TMEmpCalendar);
        }

        /// <summary>
        /// Once either side is non-zero, the row number decides equality; two unsaved calendars
        /// match only when they are the same instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as TMEmpCalendar;
            if (rec != null && (rec._RowNo != 0 || _RowNo != 0))
                return _RowNo == rec._RowNo;

            return object.ReferenceEquals(this, rec);
        }

        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId()
        {
            return TMEmpCalendar.CLASSID;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_Calendar);
            w.write(_Name);
            w.writeByte(_Flags);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // When no calendar is cached, this instance's own strings serve as the prior values;
            // 20 and 40 are the lengths given for the code and the name.
            var c = (TMEmpCalendar)Company.GetRecordFromCache(_CompanyId, typeof(TMEmpCalendar), _RowNo) ?? this;
            _Calendar = Streaming.readString(r, c._Calendar, 20);
            _Name = Streaming.readString(r, c._Name, 40);
            _Flags = r.readByte();
        }

        public TMEmpCalendar()
        { }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }        

        /// <summary>
        /// Bit 0 of _Flags. The setter leaves the other bits alone, so with _Flags 0x02, setting
        /// true gives 0x03.
        /// </summary>
        public bool _Default { 
            get  { return (_Flags & 0x1) != 0; } 
            set {
                _Flags = (byte) ((_Flags & 0xFE) | (value ? 0x1 : 0));
            }
        }

        /// <summary>
        /// Bit 1 of _Flags. Clearing masks with 0xFD, so 0x03 becomes 0x01 and the default bit
        /// survives.
        /// </summary>
        public bool _Blocked
        {
            get { return (_Flags & 0x2) != 0; }
            set
            {
                if (value)
                    _Flags = (byte)((_Flags & 0xFD) | 0x2);
                else _Flags = (byte)(_Flags & 0xfd);
            }
        }

            #region CalendarLine
    private IEnumerable<TMEmpCalendarLineClient> _CalendarLines;
        public IEnumerable<TMEmpCalendarLineClient> CalendarLines
        {
            get { return _CalendarLines; }
            set { _CalendarLines = value; }
        }


        /// <summary>
        /// Non-null only while a line query is in flight.
        /// </summary>
        TaskCompletionSource<IEnumerable<TMEmpCalendarLineClient>> tcs;
        public bool IsLoading() => tcs != null;
        /// <summary>
        /// Callers during a running query get its task, and a held line list comes back as an
        /// already completed task. Otherwise one query starts and its result fills _CalendarLines.
        /// </summary>
        public Task<IEnumerable<TMEmpCalendarLineClient>> LoadLines(ZenmeTor.System.QueryAPI qapi)
        {
            var tsc = tcs;
            if (tsc != null)
                return tsc.Task;
            tsc = new TaskCompletionSource<IEnumerable<TMEmpCalendarLineClient>>();
            if (_CalendarLines != null)
                tsc.TrySetResult(_CalendarLines);
            else
            {
                tcs = tsc;
                qapi.Query<TMEmpCalendarLineClient>(this).ContinueWith(q =>
                {
                    // A faulted or cancelled query clears tcs and passes its outcome to the shared
                    // task.
                    if (q.IsFaulted || q.IsCanceled)
                    {
                        tcs = null;
                        if (q.IsFaulted)
                            tsc.TrySetException(q.Exception.InnerExceptions);
                        else
                            tsc.TrySetCanceled();
                        return;
                    }
                    var arr = q.Result;
                    // Storing the lines before clearing tcs means a call in between returns the
                    // cached list rather than querying again.
                    _CalendarLines = arr;
                    tcs = null;
                    tsc.TrySetResult(arr);
                }, TaskContinuationOptions.None);
            }
            return tsc.Task;
        }
        #endregion

    }
}
