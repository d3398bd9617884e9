/*
 * Models one company's finance year: its date range, an overall state and a current marker packed
 * into a flags byte, and the states of up to 24 monthly periods packed two bits each into one
 * 64-bit value. Dates are turned into period numbers by counting months from _FromDate. Periods
 * outside that range read as closed, and writes to them are ignored. The entity streams at version
 * 2, and Equals and GetHashCode go by its end date.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class CompanyFinanceYear : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public DateTime _FromDate, _ToDate;
        byte _Flags;
        long _MonthStatus; // 24 periods, 2 bits each
        public int _PrimoVoucher;
        public string _PrimoSerie;
        public string _BalanceText;
        public string _PLText;

        /// <summary>
        /// Bit 0x10 marks the current year; the state uses bits 0 and 1, so the two share one byte
        /// without overlap.
        /// </summary>
        public bool _Current
        {
            get { return (_Flags & 0x10) != 0; }
            set { _Flags = (byte)((_Flags & ~0x10) | (value ? 1 << 4 : 0)); }
        }

        public FinancePeriodeState _State
        {
            get { return (FinancePeriodeState)(_Flags & 0x03); }
            set { _Flags = (byte)((_Flags & ~0x03) | (byte)value & 0x03); }
        }

        /// <summary>
        /// Blocked covers the two highest state codes, 2 and 3, while Closed is only code 3 and
        /// Open only code 1.
        /// </summary>
        public bool Blocked
        {
            get { return (_Flags & 0x03) >= 2; }
        }

        public bool Open
        {
            get { return (_Flags & 0x03) == 1; }
        }

        public bool Closed
        {
            get { return (_Flags & 0x03) == 3; }
        }

        /// <summary>
        /// Period n occupies bits 2n and 2n+1, so period 3 is read by shifting right 6 and masking
        /// with 3; period numbers from 24 on report Closed.
        /// </summary>
        static private FinancePeriodeState StateValue(Int64 MonthStatus, int PeriodNo)
        {
            return PeriodNo < 24 ? (FinancePeriodeState)((MonthStatus >> (PeriodNo * 2)) & 3) : FinancePeriodeState.Closed;
        }

        public FinancePeriodeState PeriodStateGet(int PeriodNo)
        {
            return StateValue(_MonthStatus, PeriodNo);
        }

        public void PeriodStateSet(int PeriodNo, FinancePeriodeState State)
        {
            // Clears the two bits of the period and ORs in the state; period numbers from 24 on
            // leave the value unchanged.
            if (PeriodNo < 24)
                _MonthStatus = (_MonthStatus & ~(3L << (PeriodNo * 2))) | ((Int64)State << (PeriodNo * 2));
        }

        public void OpenAll()
        {
            SetAll(FinancePeriodeState.Open);
        }

        /// <summary>
        /// Shifts the state code in 24 times so every two-bit slot holds it; a code of 1 yields hex
        /// 555555555555.
        /// </summary>
        public void SetAll(FinancePeriodeState value)
        {
            var MM = 0L;
            for (var i = 0; i < (24); i++)
                MM = (MM << 2) + (int)value;
            _MonthStatus = MM;
        }

        public Type BaseEntityType() { return typeof(CompanyFinanceYear); }

        /// <summary>
        /// Years are equal when their end dates match, and GetHashCode hashes that same date to
        /// stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CompanyFinanceYear;
            if (other != null)
                return this._ToDate == other._ToDate;
            return this == other;
        }

        public override int GetHashCode()
        {
            return _ToDate.GetHashCode();
        }
        public int Version(int ClientAPIVersion) { return 2; }
        public int ClassId()
        {
            return 31;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeSmallDate(_FromDate, w);
            Streaming.writeSmallDate(_ToDate, w);
            w.write(_Flags);
            w.writeNum(_MonthStatus);
            w.writeNum(Streaming.GetValueOrDefault(_PrimoVoucher));
            Streaming.writeString(_BalanceText, w);
            Streaming.writeString(_PLText, w);
            Streaming.writeString(_PrimoSerie, w);
        }

        /// <summary>
        /// Only stream version 2 is accepted, and fields are read in the order saveFields writes
        /// them.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 2)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _FromDate = Streaming.readSmallDate(r);
            _ToDate = Streaming.readSmallDate(r);
            _Flags = r.readByte();
            _MonthStatus = r.readNum();
            _PrimoVoucher = Streaming.readNum32Null(r);
            _BalanceText = Streaming.readString(r, _BalanceText, 40);
            _PLText = Streaming.readString(r, _PLText, 40);
            _PrimoSerie = Streaming.ReadKeyStr(r, typeof(NumberSerie));
        }

        public CompanyFinanceYear() { }

        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        /// <summary>
        /// Month offset from the start month, ignoring days: for a year starting in month 7, a date
        /// in month 2 of the next year gives 1*12 + 2 - 7 = 7; dates before the start, or 24 or
        /// more months on, read as Closed.
        /// </summary>
        public FinancePeriodeState PeriodStateGet(DateTime Date)
        {
            var diff = (Date.Year - _FromDate.Year) * 12 + Date.Month - _FromDate.Month;
            if (diff >= 0 && diff < 24)
                return PeriodStateGet(diff);
            return FinancePeriodeState.Closed;
        }

        public void PeriodStateSet(DateTime Date, FinancePeriodeState State)
        {
            var diff = (Date.Year - _FromDate.Year) * 12 + Date.Month - _FromDate.Month;
            if (diff >= 0 && diff < 24)
                PeriodStateSet(diff, State);
        }

        public DateTime PeriodeStart(int PeriodNo)
        {
            return _FromDate.AddMonths(PeriodNo);
        }

        public DateTime PeriodeEnd(int PeriodNo)
        {
            // Day before the next period starts, so a year starting on the 1st gives the last day
            // of each month.
            return _FromDate.AddMonths(PeriodNo + 1).AddDays(-1);
        }

        /// <summary>
        /// Counts months inclusively, so start month 1 and end month 12 of one year give 12; an end
        /// date not after the start gives 0.
        /// </summary>
        public int NumberOfPeriods
        {
            get
            {
                if (_ToDate > _FromDate)
                    return ((_ToDate.Year - _FromDate.Year) * 12 + _ToDate.Month - _FromDate.Month + 1);
                return 0;
            }
        }
    }
}
