using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Common base of all order kinds (sales order, purchase order, offer, production order,
    /// project reservation, invoice proposal, transfer order). __DCType selects the class id and
    /// the user field table. The binary layout in saveFields and loadFields must match field for
    /// field.
    /// </summary>
    public abstract class DCOrder : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, ITableFieldData, INotifyPropertyChanged
    {
        /// <summary>
        /// The user fields live either parsed in userFields or packed in _CustomFields; parsing
        /// through UserField clears the bytes, and SetUserFields and SetCustomFields clear the
        /// other side.
        /// </summary>
        TableFieldDataRow userFields;
        byte[] _CustomFields;
        object[] refs;
        protected int _CompanyId;
        int _RowId;
        int _Flags;
        public DateTime _UpdatedAt;
        public string _DCAccount;
        public int _OrderNumber;
        public string _InvoiceNumber;
        public int _RelatedOrder;
        public int _Offer;
        public int _Prospect;
        public int _ContactRef;
        public int _LastPackNote;
        public int _DocumentRef;
        public long _OrderRefLine;
        public DateTime _DeliveryDate;
        public DateTime _DueDate;
        public DateTime _CashDiscountDate;
        public DateTime _ConfirmPrinted;
        public DateTime _PicklistPrinted;
        public DateTime _NextInvoice;
        public DateTime _SubscriptionEnded;
        public DateTime _LastInvoice;
        public DateTime _ApprovedDate;
        public double _OrderTotal;
        public double _SalesValue;
        public double _CostValue;
        public double _ProdQty;
        public double _ProducedQty;
        public double _ProjectTotal;
        public double _ProjectCost;
        public double _InvoiceAmount;
        public double _EnteredVatAmount;
        public double _CachDiscount;
        public Currencies _Currency;
        public CountryCode _DeliveryCountry;
        public StorageRegister _Storage;
        public PaymentTypes _PaymentMethod;
        public RecurringMethod _InvoiceInterval;
        public string _YourRef;
        public string _OurRef;
        public string _Employee;
        public string _Project;
        public string _PrCategory;
        public string _Task;
        public string _WorkSpace;
        public string _Payment;
        public string _PaymentId;
        public string _PaymentFormat;
        public string _Group;
        public string _LayoutGroup;
        public string _PriceList;
        public string _InvoiceAccount;
        public string _PostingAccount;
        public string _ContactName;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public string _ProdItem;
        public string _BatchNumber;
        public string _Warehouse;
        public string _Location;
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public DCAccount _OneTimeDC;

        /// <summary>
        /// DCOrder itself has type 0, for which OrderClassId gives class id 0; each order kind
        /// overrides __DCType.
        /// </summary>
        const byte _DCType = 0;
        public virtual byte __DCType() { return _DCType; }

        /// <summary>
        /// These flags share _Flags with HasNotes and HasDocs and are streamed as one number; the
        /// masks in use are 1, 2, 4, 16, 32, 64 and 128.
        /// </summary>
        public bool _PricesInclVat { get { return (_Flags & 1) != 0; } set { _Flags = (_Flags & ~1) | (value ? 1 : 0); } }
        public bool _NoItemUpdate { get { return (_Flags & 2) != 0; } set { _Flags = (_Flags & ~2) | (value ? 2 : 0); } }
        public bool _Consumer { get { return (_Flags & 4) != 0; } set { _Flags = (_Flags & ~4) | (value ? 4 : 0); } }
        /// <summary>
        /// Delete the order with its lines once it is invoiced
        /// </summary>
        public bool _DeleteLines { get { return (_Flags & 16) != 0; } set { _Flags = (_Flags & ~16) | (value ? 16 : 0); } }
        public bool _Approved { get { return (_Flags & 32) != 0; } set { _Flags = (_Flags & ~32) | (value ? 32 : 0); } }

        /// <summary>
        /// The setter only acts while _CompanyId is 0; SetMaster, loadFields and saveFields write
        /// the field directly and can still change it.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public string KeyStr { get { return NumberConvert.ToStringNull(_OrderNumber); } set { _OrderNumber = (int)NumberConvert.ToInt(value); } }
        public virtual string KeyName { get { return KeyStr; } }
        public virtual string PropertyOfKeyStr { get { return "OrderNumber"; } }
        public DateTime UpdatedAt { get { return _UpdatedAt; } set { _UpdatedAt = value; } }
        public bool HasNotes { get { return (_Flags & 64) != 0; } set { _Flags = (_Flags & ~64) | (value ? 64 : 0); } }
        public bool HasDocs { get { return (_Flags & 128) != 0; } set { _Flags = (_Flags & ~128) | (value ? 128 : 0); } }
        [JsonIgnore]
        public object Attachment { get; set; }

        public DateTime UpdatedOn { get { return _UpdatedAt; } }
        /// <summary>
        /// Only these wrapper properties raise PropertyChanged; writing the underscore fields
        /// directly notifies nothing.
        /// </summary>
        public string YourRef { get { return _YourRef; } set { _YourRef = value; NotifyPropertyChanged("YourRef"); } }
        public string OurRef { get { return _OurRef; } set { _OurRef = value; NotifyPropertyChanged("OurRef"); } }
        public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }
        public string PrCategory { get { return _PrCategory; } set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); } }
        public string Payment { get { return _Payment; } set { _Payment = value; NotifyPropertyChanged("Payment"); } }
        public string ContactName { get { return _ContactName; } set { _ContactName = value; NotifyPropertyChanged("ContactName"); } }
        public bool DeleteLines { get { return _DeleteLines; } set { _DeleteLines = value; NotifyPropertyChanged("DeleteLines"); } }
        public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
        public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
        public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
        public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
        public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }

        public virtual Type BaseEntityType() { return typeof(DCOrder); }

        /// <summary>
        /// The account comes from a debtor or creditor, the item from a production master, the
        /// project (with its account) from a project and the contact from a contact. Any master
        /// gives the company.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // A null master changes nothing, not even the company.
            if (MasterEntity == null) return;
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCAccount dc)
                _DCAccount = dc._Account;
            else if (MasterEntity is InvItem item)
                _ProdItem = item._Item;
            else if (MasterEntity is Project project)
            {
                _Project = project._Number;
                // A project master overwrites _DCAccount with the project's account, even when
                // that is null.
                _DCAccount = project._DCAccount;
            }
            else if (MasterEntity is Contact contact)
            {
                _ContactRef = contact.RowId;
                _ContactName = contact._Name;
            }
        }
        /// <summary>
        /// A contact alone does not count as a master.
        /// </summary>
        public bool MasterIsSet() { return _DCAccount != null || _ProdItem != null || _Project != null; }

        /// <summary>
        /// User field tables follow the order kind. Invoices (1, 2, 12) and delivery notes (8, 9)
        /// share the field definitions of the order they came from.
        /// </summary>
        public static int OrderClassId(byte DCType)
        {
            switch (DCType)
            {
                case 1: case 8: return 71;
                case 2: case 9: return 72;
                case 3: return 73;
                case 4: return 205;
                case 5: return 204;
                case 6: case 12: return 203;
                case 7: return 381;
            }
            // Any other type, including 0 of the base class, gives 0.
            return 0;
        }
        public int ClassId() { return OrderClassId(__DCType()); }
        /// <summary>
        /// The API version is ignored; 1 is the only version loadFields accepts.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }

        /// <summary>
        /// Takes the VAT out of an amount with the rate of the account's VAT code; an account
        /// without a VAT code leaves the amount as it is. For example 125 at 25% gives 100.
        /// </summary>
        public double SalesExVat(double amount)
        {
            // Types 2 and 7 look up a creditor, all others a debtor, the same split loadFields
            // uses for account keys.
            var dcType = __DCType();
            var acc = ClientHelper.GetRef(_CompanyId, (dcType == 2 || dcType == 7) ? typeof(Creditor) : typeof(Debtor), _DCAccount) as DCAccount;
            var vat = acc?._Vat != null ? ClientHelper.GetRef(_CompanyId, typeof(GLVat), acc._Vat) as GLVat : null;
            // A missing account, VAT code or rate returns the amount unrounded.
            if (vat == null || vat._Rate == 0d)
                return amount;
            // Rounded to two decimals: 99.99 at 25% gives 79.992, returned as 79.99.
            return Math.Round(amount * 100d / (100d + vat._Rate), 2);
        }

        /// <summary>
        /// These names are not properties of DCOrder; the notifications only reach bindings to
        /// properties of those names on the bound object.
        /// </summary>
        public void RefreshBalance() { NotifyPropertyChanged("CurBalance"); NotifyPropertyChanged("Overdue"); NotifyPropertyChanged("CreditMax"); }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Slots hold the linked lists of the client classes (4 lines, 5 invoices or BOMs).
        /// </summary>
        protected void setRef(object obj, int pos)
        {
            // Six slots are created on the first store; pos must be 0 to 5 or the store throws.
            if (refs == null)
                refs = new object[6];
            refs[pos] = obj;
        }
        /// <summary>
        /// Before any store every pos reads as null.
        /// </summary>
        protected object getRef(int pos) { return refs?[pos]; }

        public override bool Equals(object obj)
        {
            var e = obj as DCOrder;
            // When either side has a row id, equality needs the same row id and company; two
            // orders both without a row id are equal only if they are the same instance.
            if (e != null && (e._RowId != 0 || _RowId != 0))
                return _RowId == e._RowId && _CompanyId == e._CompanyId;
            // An obj that is null or not a DCOrder lands here and compares false.
            return (object)this == (object)e;
        }
        /// <summary>
        /// Equal orders share a row id, so hashing on it alone is consistent; all orders without a
        /// row id hash to 0.
        /// </summary>
        public override int GetHashCode() { return _RowId; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Presence mask with one bit per optional group. loadFields tests the same bits and
            // reads the groups in the same order, so a bit or group changed here must change there
            // too.
            long bits = 0;
            if (_InvoiceNumber != null) bits |= 1L;
            if (_YourRef != null) bits |= 1L << 1;
            if (_OurRef != null) bits |= 1L << 2;
            if (_Employee != null) bits |= 1L << 5;
            if (_Project != null) bits |= 1L << 6;
            if (_PrCategory != null) bits |= 1L << 7;
            if (_Task != null) bits |= 1L << 8;
            if (_WorkSpace != null) bits |= 1L << 9;
            if (_Payment != null) bits |= 1L << 10;
            if (_PaymentId != null) bits |= 1L << 11;
            if (_PaymentFormat != null) bits |= 1L << 12;
            if (_Group != null) bits |= 1L << 13;
            if (_LayoutGroup != null) bits |= 1L << 14;
            if (_PriceList != null) bits |= 1L << 15;
            if (_InvoiceAccount != null) bits |= 1L << 16;
            if (_PostingAccount != null) bits |= 1L << 18;
            // Reference and name travel together; either one being set writes both.
            if (_ContactRef != 0 || _ContactName != null) bits |= 1L << 22;
            if (_DeliveryCountry != 0) bits |= 1L << 23;
            if (_Dim1 != null || _Dim2 != null || _Dim3 != null || _Dim4 != null || _Dim5 != null) bits |= 1L << 25;
            if (_ProdItem != null || _BatchNumber != null || _ProdQty != 0d || _ProducedQty != 0d) bits |= 1L << 26;
            if (_Warehouse != null || _Location != null) bits |= 1L << 27;
            if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null) bits |= 1L << 28;
            if (_RelatedOrder != 0) bits |= 1L << 29;
            if (_Offer != 0) bits |= 1L << 30;
            if (_Prospect != 0) bits |= 1L << 31;
            // Bits 32 and up need the long literal 1L, since an int shift count wraps at 32 and 1
            // << 32 would be 1, the same as bit 0.
            if (_LastPackNote != 0) bits |= 1L << 32;
            if (_DocumentRef != 0) bits |= 1L << 33;
            if (_OrderRefLine != 0) bits |= 1L << 34;
            if (_ProjectTotal != 0d || _ProjectCost != 0d) bits |= 1L << 35;
            if (_InvoiceAmount != 0d || _EnteredVatAmount != 0d) bits |= 1L << 36;
            // Set when either the amount or the date is present; the pair is then written
            // together.
            if (_CachDiscount != 0d || Util.HasValue(_CashDiscountDate)) bits |= 1L << 37;
            if (Util.HasValue(_ConfirmPrinted) || Util.HasValue(_PicklistPrinted)) bits |= 1L << 39;
            if (Util.HasValue(_NextInvoice) || Util.HasValue(_SubscriptionEnded) || Util.HasValue(_LastInvoice) || _InvoiceInterval != 0) bits |= 1L << 40;
            if (Util.HasValue(_ApprovedDate)) bits |= 1L << 41;
            if (_OneTimeDC != null) bits |= 1L << 42;
            // Layout: mask, then the fixed fields that are always written, then the optional
            // groups in ascending bit order, then the one-time account and the user fields.
            w.writeNum(bits);
            w.writeNum(_RowId);
            w.writeNum(_OrderNumber);
            w.writeNum(_Flags);
            w.write(_DCAccount);
            Streaming.writeSmallDate(_DeliveryDate, w);
            Streaming.writeSmallDate(_DueDate, w);
            // Each enum takes one byte, so only values from 0 to 255 round-trip.
            w.writeByte((byte)_Currency);
            w.writeByte((byte)_Storage);
            w.writeByte((byte)_PaymentMethod);
            Streaming.writeMoney(_OrderTotal, w);
            Streaming.writeMoney(_SalesValue, w);
            Streaming.writeMoney(_CostValue, w);
            // Each group is written only when its bit is set; the order of these lines is the
            // stream order.
            if ((bits & 1L) != 0) w.write(_InvoiceNumber);
            if ((bits & 1L << 1) != 0) w.write(_YourRef);
            if ((bits & 1L << 2) != 0) w.write(_OurRef);
            if ((bits & 1L << 5) != 0) w.write(_Employee);
            if ((bits & 1L << 6) != 0) w.write(_Project);
            if ((bits & 1L << 7) != 0) w.write(_PrCategory);
            if ((bits & 1L << 8) != 0) w.write(_Task);
            if ((bits & 1L << 9) != 0) w.write(_WorkSpace);
            if ((bits & 1L << 10) != 0) w.write(_Payment);
            if ((bits & 1L << 11) != 0) w.write(_PaymentId);
            if ((bits & 1L << 12) != 0) w.write(_PaymentFormat);
            if ((bits & 1L << 13) != 0) w.write(_Group);
            if ((bits & 1L << 14) != 0) w.write(_LayoutGroup);
            if ((bits & 1L << 15) != 0) w.write(_PriceList);
            if ((bits & 1L << 16) != 0) w.write(_InvoiceAccount);
            if ((bits & 1L << 18) != 0) w.write(_PostingAccount);
            if ((bits & 1L << 22) != 0) { w.writeNum(_ContactRef); w.write(_ContactName); }
            if ((bits & 1L << 23) != 0) w.writeByte((byte)_DeliveryCountry);
            if ((bits & 1L << 25) != 0) { w.write(_Dim1); w.write(_Dim2); w.write(_Dim3); w.write(_Dim4); w.write(_Dim5); }
            if ((bits & 1L << 26) != 0) { w.write(_ProdItem); w.write(_BatchNumber); Streaming.writeMoney(_ProdQty, w); Streaming.writeMoney(_ProducedQty, w); }
            if ((bits & 1L << 27) != 0) { w.write(_Warehouse); w.write(_Location); }
            if ((bits & 1L << 28) != 0) { w.write(_Variant1); w.write(_Variant2); w.write(_Variant3); w.write(_Variant4); w.write(_Variant5); }
            if ((bits & 1L << 29) != 0) w.writeNum(_RelatedOrder);
            if ((bits & 1L << 30) != 0) w.writeNum(_Offer);
            if ((bits & 1L << 31) != 0) w.writeNum(_Prospect);
            if ((bits & 1L << 32) != 0) w.writeNum(_LastPackNote);
            if ((bits & 1L << 33) != 0) w.writeNum(_DocumentRef);
            if ((bits & 1L << 34) != 0) w.writeNum(_OrderRefLine);
            if ((bits & 1L << 35) != 0) { Streaming.writeMoney(_ProjectTotal, w); Streaming.writeMoney(_ProjectCost, w); }
            if ((bits & 1L << 36) != 0) { Streaming.writeMoney(_InvoiceAmount, w); Streaming.writeMoney(_EnteredVatAmount, w); }
            if ((bits & 1L << 37) != 0) { Streaming.writeMoney(_CachDiscount, w); Streaming.writeSmallDate(_CashDiscountDate, w); }
            // These timestamps and _ApprovedDate use writeSmallDateTime, the plain dates
            // writeSmallDate; the read side must use the matching call.
            if ((bits & 1L << 39) != 0) { Streaming.writeSmallDateTime(_ConfirmPrinted, w); Streaming.writeSmallDateTime(_PicklistPrinted, w); }
            if ((bits & 1L << 40) != 0) { Streaming.writeSmallDate(_NextInvoice, w); Streaming.writeSmallDate(_SubscriptionEnded, w); Streaming.writeSmallDate(_LastInvoice, w); w.writeByte((byte)_InvoiceInterval); }
            if ((bits & 1L << 41) != 0) Streaming.writeSmallDateTime(_ApprovedDate, w);
            // The one-time account is packed into its own buffer with its class id and version,
            // as on the invoice.
            if ((bits & 1L << 42) != 0)
            {
                var w1 = StreamingManagerReuse.Create(_CompanyId);
                w1.writeNum(_OneTimeDC.ClassId());
                // The account's own version, asked for client API 94, goes ahead of its fields so
                // loadFields can hand the nested buffer to ToObject.
                int ver = _OneTimeDC.Version(94);
                w1.writeNum(ver);
                _OneTimeDC.saveFields(w1, ver);
                // The buffer goes out as one byte block, which loadFields opens with
                // readCustomReader.
                Streaming.writeBytes(w1.ToByteArrayAndExit(0), w);
            }
            // The writer's company replaces _CompanyId before the user fields are packed, so
            // UserFieldDef looks up the definitions of that company.
            _CompanyId = w.CompanyId;
            // A parsed row is packed anew; otherwise the loaded bytes go out unchanged, and a null
            // buffer is passed as is.
            Streaming.writeBytes(userFields != null ? userFields.PackFields(UserFieldDef()) : _CustomFields, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is readable; Exit throws, so no field is touched for any other
            // version.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            // Set first, so the one-time account reader and the user field lookups use the
            // stream's company.
            _CompanyId = r.CompanyId;
            long bits = r.readNum();
            _RowId = (int)r.readNum();
            _OrderNumber = (int)r.readNum();
            _Flags = (int)r.readNum();
            var dcType = __DCType();
            // Types 2 and 7 hold creditor keys, the others debtor keys; the same split picks the
            // one-time account class below and the lookup in SalesExVat.
            var acType = (dcType == 2 || dcType == 7) ? typeof(Creditor) : typeof(Debtor);
            _DCAccount = Streaming.ReadKeyStr(r, acType);
            _DeliveryDate = Streaming.readSmallDate(r);
            _DueDate = Streaming.readSmallDate(r);
            _Currency = (Currencies)r.readByte();
            _Storage = (StorageRegister)r.readByte();
            _PaymentMethod = (PaymentTypes)r.readByte();
            _OrderTotal = Streaming.readMoney(r);
            _SalesValue = Streaming.readMoney(r);
            _CostValue = Streaming.readMoney(r);
            // Every absent group is reset to null, 0 or DateTime.MinValue, so an object read twice
            // keeps nothing from the earlier record.
            _InvoiceNumber = (bits & 1L) != 0 ? r.readString() : null;
            _YourRef = (bits & 1L << 1) != 0 ? r.readString() : null;
            _OurRef = (bits & 1L << 2) != 0 ? r.readString() : null;
            _Employee = (bits & 1L << 5) != 0 ? Streaming.ReadKeyStr(r, typeof(Employee)) : null;
            _Project = (bits & 1L << 6) != 0 ? Streaming.ReadKeyStr(r, typeof(Project)) : null;
            _PrCategory = (bits & 1L << 7) != 0 ? Streaming.ReadKeyStr(r, typeof(PrCategory)) : null;
            _Task = (bits & 1L << 8) != 0 ? r.readString() : null;
            _WorkSpace = (bits & 1L << 9) != 0 ? Streaming.ReadKeyStr(r, typeof(PrWorkSpace)) : null;
            _Payment = (bits & 1L << 10) != 0 ? Streaming.ReadKeyStr(r, typeof(PaymentTerm)) : null;
            _PaymentId = (bits & 1L << 11) != 0 ? r.readString() : null;
            _PaymentFormat = (bits & 1L << 12) != 0 ? r.readString() : null;
            _Group = (bits & 1L << 13) != 0 ? r.readString() : null;
            _LayoutGroup = (bits & 1L << 14) != 0 ? r.readString() : null;
            _PriceList = (bits & 1L << 15) != 0 ? r.readString() : null;
            _InvoiceAccount = (bits & 1L << 16) != 0 ? Streaming.ReadKeyStr(r, acType) : null;
            _PostingAccount = (bits & 1L << 18) != 0 ? Streaming.ReadKeyStr(r, typeof(GLAccount)) : null;
            if ((bits & 1L << 22) != 0) { _ContactRef = (int)r.readNum(); _ContactName = r.readString(); } else { _ContactRef = 0; _ContactName = null; }
            _DeliveryCountry = (bits & 1L << 23) != 0 ? (CountryCode)r.readByte() : 0;
            if ((bits & 1L << 25) != 0)
            {
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            }
            else _Dim1 = _Dim2 = _Dim3 = _Dim4 = _Dim5 = null;
            if ((bits & 1L << 26) != 0) { _ProdItem = Streaming.ReadKeyStr(r, typeof(InvItem)); _BatchNumber = r.readString(); _ProdQty = Streaming.readMoney(r); _ProducedQty = Streaming.readMoney(r); }
            else { _ProdItem = _BatchNumber = null; _ProdQty = _ProducedQty = 0d; }
            if ((bits & 1L << 27) != 0) { _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse)); _Location = r.readString(); } else _Warehouse = _Location = null;
            if ((bits & 1L << 28) != 0) { _Variant1 = r.readString(); _Variant2 = r.readString(); _Variant3 = r.readString(); _Variant4 = r.readString(); _Variant5 = r.readString(); }
            else _Variant1 = _Variant2 = _Variant3 = _Variant4 = _Variant5 = null;
            _RelatedOrder = (bits & 1L << 29) != 0 ? (int)r.readNum() : 0;
            _Offer = (bits & 1L << 30) != 0 ? (int)r.readNum() : 0;
            _Prospect = (bits & 1L << 31) != 0 ? (int)r.readNum() : 0;
            _LastPackNote = (bits & 1L << 32) != 0 ? (int)r.readNum() : 0;
            _DocumentRef = (bits & 1L << 33) != 0 ? (int)r.readNum() : 0;
            // _OrderRefLine is a long and is read without the int cast used for the other
            // references.
            _OrderRefLine = (bits & 1L << 34) != 0 ? r.readNum() : 0;
            if ((bits & 1L << 35) != 0) { _ProjectTotal = Streaming.readMoney(r); _ProjectCost = Streaming.readMoney(r); } else _ProjectTotal = _ProjectCost = 0d;
            if ((bits & 1L << 36) != 0) { _InvoiceAmount = Streaming.readMoney(r); _EnteredVatAmount = Streaming.readMoney(r); } else _InvoiceAmount = _EnteredVatAmount = 0d;
            if ((bits & 1L << 37) != 0) { _CachDiscount = Streaming.readMoney(r); _CashDiscountDate = Streaming.readSmallDate(r); } else { _CachDiscount = 0d; _CashDiscountDate = DateTime.MinValue; }
            if ((bits & 1L << 39) != 0) { _ConfirmPrinted = Streaming.readSmallDateTime(r); _PicklistPrinted = Streaming.readSmallDateTime(r); } else _ConfirmPrinted = _PicklistPrinted = DateTime.MinValue;
            if ((bits & 1L << 40) != 0) { _NextInvoice = Streaming.readSmallDate(r); _SubscriptionEnded = Streaming.readSmallDate(r); _LastInvoice = Streaming.readSmallDate(r); _InvoiceInterval = (RecurringMethod)r.readByte(); }
            else { _NextInvoice = _SubscriptionEnded = _LastInvoice = DateTime.MinValue; _InvoiceInterval = 0; }
            _ApprovedDate = (bits & 1L << 41) != 0 ? Streaming.readSmallDateTime(r) : DateTime.MinValue;
            if ((bits & 1L << 42) != 0)
            {
                // The nested reader takes the client API version of the outer reader and this
                // order's company.
                var r1 = StreamingManager.readCustomReader(r);
                r1.ClientAPIVersion = r.ClientAPIVersion;
                r1._CompanyId = _CompanyId;
                // An existing one-time account object is reused and filled in place; otherwise a
                // creditor client is created for types 2 and 7 and a debtor client for the rest.
                if (_OneTimeDC == null)
                    _OneTimeDC = (dcType == 2 || dcType == 7) ? (DCAccount)new Torlatec.ClientTools.DataModel.CreditorClient() : (DCAccount)new Torlatec.ClientTools.DataModel.DebtorClient();
                r1.ToObject(_OneTimeDC);
            }
            else
                _OneTimeDC = null;
            // readBytes gets the current buffer to reuse and reports whether the stream held a
            // user field block.
            _CustomFields = Streaming.readBytes(_CustomFields, r, out bool hasCustomFields);
            // Without a block, or when the reader is for internal use, the parsed row is dropped
            // and later access goes through _CustomFields.
            if (r.InternalUse || !hasCustomFields)
                userFields = null;
        }

        #region UserFields
        public object GetUserFieldIdx(int index)
        {
            // With only bytes, reading by index parses them through UserField and clears
            // _CustomFields; with neither, null comes back and nothing is created.
            if (userFields == null)
                return _CustomFields != null ? UserField[index] : null;
            return userFields[index];
        }
        /// <summary>
        /// Row parses the bytes on first use the same way; with no row and no bytes it is null, and
        /// the _get helpers receive null.
        /// </summary>
        TableFieldDataRow Row { get { return userFields ?? (_CustomFields != null ? UserField : null); } }
        public long GetUserFieldInt64(int index) { return TableFieldDataRowBase._getInt64(Row, index); }
        public DateTime GetUserFieldDateTime(int index) { return TableFieldDataRowBase._getDateTime(Row, index); }
        public DateTime? GetUserFieldDateTimeNull(int index) { return TableFieldDataRowBase._getDateTimeNull(Row, index); }
        public double GetUserFieldDouble(int index) { return TableFieldDataRowBase._getDouble(Row, index); }
        public float GetUserFieldSingle(int index) { return TableFieldDataRowBase._getSingle(Row, index); }
        public bool GetUserFieldBoolean(int index) { return TableFieldDataRowBase._getBoolean(Row, index); }
        public string GetUserFieldString(int index) { return TableFieldDataRowBase._getString(Row, index); }
        /// <summary>
        /// The name is resolved to an index from the definitions of this company and class id on
        /// every call.
        /// </summary>
        public long GetUserFieldInt64(string Name) { return GetUserFieldInt64(GetUserFieldIndex(Name)); }
        public DateTime GetUserFieldDateTime(string Name) { return GetUserFieldDateTime(GetUserFieldIndex(Name)); }
        public DateTime? GetUserFieldDateTimeNull(string Name) { return GetUserFieldDateTimeNull(GetUserFieldIndex(Name)); }
        public double GetUserFieldDouble(string Name) { return GetUserFieldDouble(GetUserFieldIndex(Name)); }
        public float GetUserFieldSingle(string Name) { return GetUserFieldSingle(GetUserFieldIndex(Name)); }
        public bool GetUserFieldBoolean(string Name) { return GetUserFieldBoolean(GetUserFieldIndex(Name)); }
        public string GetUserFieldString(string Name) { return GetUserFieldString(GetUserFieldIndex(Name)); }
        public void SetUserFieldInt64(string Name, long value) { SetUserFieldInt64(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTime(string Name, DateTime value) { SetUserFieldDateTime(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value) { SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value); }
        public void SetUserFieldDouble(string Name, double value) { SetUserFieldDouble(GetUserFieldIndex(Name), value); }
        public void SetUserFieldSingle(string Name, float value) { SetUserFieldSingle(GetUserFieldIndex(Name), value); }
        public void SetUserFieldBoolean(string Name, bool value) { SetUserFieldBoolean(GetUserFieldIndex(Name), value); }
        public void SetUserFieldString(string Name, string value) { SetUserFieldString(GetUserFieldIndex(Name), value); }
        /// <summary>
        /// With no parsed row and no stored bytes, a default value creates no user field block.
        /// </summary>
        public void SetUserFieldInt64(int index, long value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0 || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDateTime(int index, DateTime value) { if (userFields != null) userFields.setValue(index, value); else if (value != DateTime.MinValue || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDateTimeNull(int index, DateTime? value) { if (userFields != null) userFields.setValue(index, value); else if (value != null || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldDouble(int index, double value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0d || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldSingle(int index, float value) { if (userFields != null) userFields.setValue(index, value); else if (value != 0f || _CustomFields != null) UserField.setValue(index, value); }
        public void SetUserFieldBoolean(int index, bool value) { if (userFields != null) userFields.setValue(index, value); else if (value || _CustomFields != null) UserField.setValue(index, value); }
        /// <summary>
        /// An empty string counts as a default and, like null, creates no block.
        /// </summary>
        public void SetUserFieldString(int index, string value) { if (userFields != null) userFields.setValue(index, value); else if (!string.IsNullOrEmpty(value) || _CustomFields != null) UserField.setValue(index, value); }
        public int UserFieldTableId() { return ClassId(); }
        public TableField[] UserFieldDef() { return TableFieldDataRow.GetFieldDef(_CompanyId, ClassId()); }
        public int GetUserFieldIndex(string Name) { return TableField.GetUserFieldIndex(_CompanyId, ClassId(), Name); }
        public object GetUserField(string Name) { return TableField.GetUserField(_CompanyId, ClassId(), UserField, Name); }
        public bool SetUserField(string Name, object value) { return TableField.SetUserField(_CompanyId, ClassId(), UserField, Name, value); }
        /// <summary>
        /// Always parses the bytes or creates a row, even for a default value.
        /// </summary>
        public void SetUserFieldIdx(int index, object value) { UserField[index] = value; }
        /// <summary>
        /// Replaces the row and discards the stored bytes, so saveFields packs only the new values.
        /// </summary>
        public void SetUserFields(object[] Values) { userFields = new TableFieldDataRow(Values); _CustomFields = null; }
        /// <summary>
        /// The new bytes win and any parsed row is dropped.
        /// </summary>
        public void SetCustomFields(byte[] _CustomFields) { this._CustomFields = _CustomFields; userFields = null; }
        [JsonIgnore]
        public TableFieldDataRow UserField { get { if (userFields == null) { userFields = new TableFieldDataRow(_CustomFields, _CompanyId, ClassId()); _CustomFields = null; } return userFields; } set { userFields = value; } }
        #endregion
    }
}
