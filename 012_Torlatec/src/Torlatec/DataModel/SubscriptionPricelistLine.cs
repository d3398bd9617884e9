/*
 * Holds one price entry of a subscription pricelist. The entry is keyed by the owning pricelist's
 * Pid plus a package and a product, and it is streamed in a fixed binary layout. SetMaster links
 * the line to its owner and copies the company id. Equals and GetHashCode use the same key, so
 * linked lines can be matched in hashed collections. saveFields and loadFields must keep the same
 * field order: Pid, package, product, price, unit size, text.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class SubscriptionPricelistLine : TorlatecChildEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        private int _Pid;
        public SubscriptionPackage _Package;
        public SubscriptionProduct _Product;
        public double _Price;
        public int _UnitSize;
        public string _Text;

        public bool MasterIsSet() { return _Pid != 0; }
        public System.Type GetMaster() { return typeof(SubscriptionPricelist); }
        /// <summary>
        /// The company id is copied from any master. Pid is then taken from a
        /// SubscriptionPricelist, or from a Partner whose __PType() is 3; any other master leaves
        /// _Pid at its prior value.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var master = MasterEntity as SubscriptionPricelist;
            if (master != null)
                _Pid = master.Pid;
            else
            {
                var partner = MasterEntity as Partner;
                if (partner != null && partner.__PType() == 3)
                    _Pid = partner.Pid;
            }
        }
        public override bool Equals(object obj)
        {
            var lst = obj as SubscriptionPricelistLine;
            // Lines are compared by key only when both have a nonzero Pid, and price, unit size
            // and text don't count. A line without a Pid equals only itself.
            if (lst != null && lst._Pid != 0 && _Pid != 0)
                return (_Pid == lst._Pid && _Package == lst._Package && _Product == lst._Product);
            else
                return ((object)this == (object)lst);
        }
        public override int GetHashCode()
        {
            // Example: Pid 7, package 2, product 0 gives 7*3*1 = 21; the +1 keeps a zero enum
            // value from zeroing the product. Every line with Pid 0 hashes to 0.
            return _Pid * ((int)_Package+1) * ((int)_Product+1);
        }
        public System.Type BaseEntityType() { return typeof(SubscriptionPricelistLine); }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 318;}
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_Pid);
            w.write((byte)_Package);
            w.write((byte)_Product);
            w.writeMoney(_Price);
            w.writeNum(_UnitSize.GetValueOrDefault());
            w.write(_Text);
         }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _Pid = (int)r.readNum();
            // The company id isn't in the stream; it comes from the reader.
            _CompanyId = r.CompanyId;
            _Package = (SubscriptionPackage)r.readByte();
            _Product = (SubscriptionProduct)r.readByte();
            _Price = r.readMoney();
            _UnitSize = r.readNum32Null();
            _Text = r.readString(100);
         }
        /// <summary>
        /// The setter only takes a value while the company id is still 0, so the first assignment
        /// wins.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int Pid { get { return _Pid; } }
    }
}
