using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class ExchangeRateCompany : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        public DateTime _Date;
        public byte _CCY1;
        public byte _CCY2;
        public double _Rate;

        public Currencies Ccy1 { get { return (Currencies)_CCY1; } }
        public Currencies Ccy2 { get { return (Currencies)_CCY2; } }

        public Type BaseEntityType() { return typeof(ExchangeRateCompany); }
        public override bool Equals(object obj)
        {
            var p = obj as ExchangeRateCompany;
            if (p != null && p._CCY1 != 0)
                return this._Date == p._Date && this._CCY1 == p._CCY1 && this._CCY2 == p._CCY2;
            return this == p;
        }
        public override int GetHashCode()
        {
            return (_CCY1 * _CCY2) * Util.GetHashCode(_Date);
        }

        public int Version(int ClientAPIVersion)
        {
            // version 2: 84 and higher
            return (ClientAPIVersion < 84) ? 1 : 2;
        }

        public int ClassId()
        {
            return 110;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeSmallDate(_Date, w);
            w.write(_CCY1);
            w.write(_CCY2);
            // This branch must mirror the one in loadFields, or the rate bytes would be misread.
            if (SaveVersion >= 2)
                StreamingManager.writeDouble(_Rate, w);
            else
                w.write((float)_Rate);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions 1 and 2 are accepted; anything higher throws.
            if (SavedWithVersion > 2)
                throw new VersionException(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Date = Streaming.readSmallDate(r);
            _CCY1 = r.readByte();
            _CCY2 = r.readByte();
            if (SavedWithVersion >= 2)
                _Rate = StreamingManager.readDouble(r);
            else 
                _Rate = NumberConvert.ToDouble(r.readSingle());
        }

        public ExchangeRateCompany() {}
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
