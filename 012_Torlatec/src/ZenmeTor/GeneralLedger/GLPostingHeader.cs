/*
 * Holds the options for posting general-ledger lines (number series, transaction type, date,
 * comment and a fixed voucher number) and streams them in a single layout, version 1. Seven
 * boolean options are packed into one flags byte, so saveFields and loadFields move them as one
 * byte and must keep the same field order.
 */
using Torlatec.Common;
using Torlatec.DataModel;
using System;

namespace ZenmeTor.GeneralLedger
{
    public class GLPostingHeader : TorlatecStreamableEntity
    {
        public bool GenerateVoucher;
        /// <summary>
        /// The bits are 1 OneVoucherForAll, 2 NoDateSum, 4 VoucherMustBeZero, 8 ThisIsConversion,
        /// 16 UseApproved, 32 VeryLargeImport and 64 NewVoucherPerLine; bit 128 is not used.
        /// </summary>
        byte _Flags;
        public bool OneVoucherForAll { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool NoDateSum { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        /// <summary>
        /// This uses the same bit as NoDateSum, inverted: setting DateMustBeZero to true clears bit
        /// 2, which makes NoDateSum false.
        /// </summary>
        public bool DateMustBeZero { get { return (_Flags & 2) == 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 0 : 2)); } }
        public bool VoucherMustBeZero { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool ThisIsConversion { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        public bool UseApproved { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
        public bool VeryLargeImport { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
        public bool NewVoucherPerLine { get { return (_Flags & 64) != 0; } set { _Flags = (byte)((_Flags & ~64) | (value ? 64 : 0)); } }
        public int FixedVoucherNumber;
        public string Comment, NumberSerie, TransType;
        public DateTime Date;
        /// <summary>
        /// There is only one layout, whatever the client version.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId() { return 115; }
        /// <summary>
        /// The write order here must match the read order in loadFields exactly, or every later
        /// field is misread.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(NumberSerie, w);
            Streaming.writeString(TransType, w);
            Streaming.writeSmallDate(Date, w);
            w.write(GenerateVoucher);
            w.write(_Flags);
            Streaming.writeString(Comment, w);
            StreamingManager.writeNum(FixedVoucherNumber, w);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            NumberSerie = r.readString();
            TransType = r.readString();
            Date = Streaming.readSmallDate(r);
            GenerateVoucher = r.readBoolean();
            _Flags = r.readByte();
            // Unlike the other strings, Comment is read with a length argument of 40.
            Comment = StreamingManager.readString(r, 40);
            FixedVoucherNumber = (int)r.readNum();
        }
    }
}
