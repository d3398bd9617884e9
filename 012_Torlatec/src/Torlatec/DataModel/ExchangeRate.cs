/*
 * A rate between two currency codes on a date, held as a float and streamed as date, first code,
 * second code, rate. Identity is the date plus the currency pair; the rate itself is not compared.
 * The protected constructor limits creation to this class and derived classes.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class ExchangeRate : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public DateTime _Date;
        public byte _CCY1;
        public byte _CCY2;
        public float _Rate;

        /// <summary>
        /// Casts the raw byte straight to Currencies with no range check.
        /// </summary>
        public Currencies Cur1 { get { return (Currencies)_CCY1; } }
        public Currencies Cur2 { get { return (Currencies)_CCY2; } }

        public Type BaseEntityType() { return typeof(ExchangeRate); }
        public override bool Equals(object obj)
        {
            var p = obj as ExchangeRate;
            // When the argument's first currency is 0, comparison falls back to instance identity.
            if (p != null && p._CCY1 != 0)
                return this._Date == p._Date && this._CCY1 == p._CCY1 && this._CCY2 == p._CCY2;
            return this == p;
        }
        public override int GetHashCode()
        {
            // Multiplies the two codes, so a pair and its swap share a hash, and any code of 0
            // makes the hash 0. Equals still tells them apart.
            return (_CCY1 * _CCY2) * Util.GetHashCode(_Date);
        }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 111; }

        /// <summary>
        /// Unlike the other entities here, this is a plain property with no set-once guard.
        /// </summary>
        public int CompanyId { get; set; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeSmallDate(_Date, w);
            w.write(_CCY1);
            w.write(_CCY2);
            w.write(_Rate);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);
            CompanyId = r.CompanyId;
            _Date = Streaming.readSmallDate(r);
            _CCY1 = r.readByte();
            _CCY2 = r.readByte();
            _Rate = r.readSingle();
        }

        protected ExchangeRate() { }
    }
}
