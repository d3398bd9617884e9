/*
 * Holds a collection record tied to one debtor or creditor transaction, with send time, code,
 * payment charge and fee. SetMaster copies the transaction's row id, date and account, and Equals
 * and GetHashCode compare on those same fields. saveFields writes the record's own fields, then a
 * tag byte and the embedded transaction or open transaction. loadFields reads that tag and
 * recreates objects of the subclass's type.
 */
using System;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public abstract class DCTransCollect : TorlatecStreamableEntity
    {
        int _CompanyId;
        private byte _Flags;
        public bool _Open;
        public DCTrans Trans;
        public DCTransOpen OpenTran;
        public string _Account;
        public DateTime _Date;
        public int _TransRowId;
        public DateTime _SendTime;
        public DebtorEmailType _Code;
        public double _PaymentCharge;
        public double _FeeAmount;

        /// <summary>
        /// A record counts as attached once SetMaster or loadFields has given it a nonzero
        /// transaction row id.
        /// </summary>
        public bool MasterIsSet()
        {
            return _TransRowId != 0;
        }

        /// <summary>
        /// Accepts either a transaction or an open transaction, whose Trans is then used. The
        /// company id is always copied; row id, date and account are copied only when a transaction
        /// is found.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var trans = MasterEntity as DCTrans;
            if (trans == null)
                trans = (MasterEntity as DCTransOpen)?.Trans;
            if (trans != null)
            {
                _TransRowId = trans.RowId;
                _Date = trans._Date;
                _Account = trans._Account;
            }
        }

        /// <summary>
        /// Subclasses override this with a fixed type; here the type comes from Trans, then
        /// OpenTran, and is 0 when both are null.
        /// </summary>
        public virtual byte __DCType()
        {
            if (Trans == null)
            {
                if (OpenTran == null)
                    return 0;
                else
                    return OpenTran.__DCType();
            }
            return Trans.__DCType();
        }

        public override bool Equals(Object obj)
        {
            var other = obj as DCTransCollect;
            if (other != null)
            {
                // Records linked to a transaction compare by transaction row id, date and account;
                // otherwise only the same instance is equal.
                if (other._TransRowId != 0 || _TransRowId != 0)
                    return _TransRowId == other._TransRowId && _Date == other._Date && _Account == other._Account;
            }
            return (object)this == (object)other;
        }
        public override int GetHashCode()
        {
            return (int)_TransRowId;
        }

        /// <summary>
        /// Same mapping as DCTrans.Version below 90, but here 90 and above already give 15; for
        /// example, 88 fails the &lt; 87 test and returns 14.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 90)
            {
                if (ClientAPIVersion < 87)
                {
                    if (ClientAPIVersion < 84)
                    {
                        if (ClientAPIVersion < 81)
                        {
                            if (ClientAPIVersion < 75)
                            {
                                if (ClientAPIVersion < 74)
                                {
                                    if (ClientAPIVersion < 73)
                                    {
                                        return 8;
                                    }
                                    return 9;
                                }
                                return 10;
                            }
                            return 11;
                        }
                        return 12;
                    }
                    return 13;
                }
                return 14;
            }
            return 15;
        }
        public int ClassId()
        {
            // Creditor type 2 gets one class id; every other type, including 0, gets the other.
            return __DCType() == 2 ? 353 : 352;
        }

        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            w.writeNum(_TransRowId);
            Streaming.writeSmallDate(_Date, w);
            Streaming.writeSmallDateTime(_SendTime, w);
            w.writeByte(_Flags);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_PaymentCharge), w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_FeeAmount), w);
            w.writeByte((byte)_Code);
            w.write(_Account);
            // Tag 2 embeds the open transaction when its transaction has an account and either the
            // record is open or that transaction differs from Trans. Tag 1 embeds Trans; tag 0
            // embeds nothing. Trans.saveFields reads and updates w.clientParm, so its delta
            // encoding runs across records on the same writer.
            if (OpenTran?.Trans != null && OpenTran.Trans._Account != null && (_Open || OpenTran.Trans != Trans))
            {
                w.writeByte(2);
                OpenTran.saveFields(w, SaveVersion);
            }
            else if (Trans != null && Trans._Account != null)
            {
                w.writeByte(1);
                Trans.saveFields(w, SaveVersion);
            }
            else
                w.writeByte(0);
        }


        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            // Accepts layouts 8 through 15; anything else goes to VersionException.Exit.
            if (SavedWithVersion < 8 || SavedWithVersion > 15)
                Common.VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _TransRowId = (int)r.readNum();
            _Date = Streaming.readSmallDate(r);
            _SendTime = Streaming.readSmallDateTime(r);
            _Flags = r.readByte();
            _PaymentCharge = Streaming.readMoney32Null(r);
            _FeeAmount = Streaming.readMoney32Null(r);
            _Code = (DebtorEmailType)r.readByte();
            // Account keys are read as Creditor for type 2 and as Debtor for any other type.
            _Account = Streaming.ReadKeyStr(r, __DCType() != 2 ? typeof(Debtor) : typeof(Creditor));
            var saveType = r.readByte();
            // Tag 2 rebuilds an open transaction of the subclass type and takes Trans from it. Tag
            // 1 rebuilds a plain transaction and wraps it in a client open object. Tag 0 leaves
            // Trans, OpenTran and _Open untouched.
            if (saveType == 2)
            {
                _Open = true;
                switch (__DCType())
                {
                    case (byte)DCType.Debtor:
                        OpenTran = new DebtorTransOpen();
                        break;
                    case (byte)DCType.Creditor:
                        OpenTran = new CreditorTransOpen();
                        break;
                    default:
                        OpenTran = null; break;
                }
                OpenTran.loadFields(r, SavedWithVersion);
                Trans = OpenTran.Trans;
            }
            else if (saveType == 1)
            {
                switch (__DCType())
                {
                    case (byte)DCType.Debtor:
                        Trans = new DebtorTrans();
                        break;
                    case (byte)DCType.Creditor:
                        Trans = new CreditorTrans();
                        break;
                    default:
                        Trans = null; break;
                }
                Trans.loadFields(r, SavedWithVersion);
                switch (__DCType())
                {
                    case (byte)DCType.Debtor:
                        OpenTran = new DebtorTransOpenClient() { Trans = Trans };
                        break;
                    case (byte)DCType.Creditor:
                        OpenTran = new CreditorTransOpenClient() { Trans = Trans };
                        break;
                    default:
                        OpenTran = null; break;
                }
            }
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
}
