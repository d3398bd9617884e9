#nullable enable annotations
using System;
using System.Threading.Tasks;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Posting Line to used when lines are posted directly from user without using a GLPosting entity
    /// </summary>
    public class GLPostingLine : TorlatecStreamableEntity
    {
        /// <summary>
        /// Date of Posting
        /// </summary>
        public DateTime Date;
        /// <summary>
        /// Due Date of Posting
        /// </summary>
        public DateTime DueDate;
        /// <summary>
        /// Document Date of Posting
        /// </summary>
        public DateTime DocumentDate;
        /// <summary>
        /// Quantity
        /// </summary>
        public double Qty;
        /// <summary>
        /// Amount
        /// </summary>
        public double Amount;
        /// <summary>
        /// Amount in Currency
        /// </summary>
        public double AmountCur;
        /// <summary>
        /// Used Cash Discount
        /// </summary>
        public double UsedCachDiscount;
        /// <summary>
        /// Fixed VAT Amount
        /// </summary>
        public double VatAmountFixed;
        /// <summary>
        /// Currency
        /// </summary>
        public Currencies? Currency;
        /// <summary>
        /// Attached Project
        /// </summary>
        public string? Project;
        /// <summary>
        /// Attached Project Task
        /// </summary>
        public string? Task;
        /// <summary>
        /// Attached Project Category
        /// </summary>
        public string? PrCategory;
        /// <summary>
        /// Attached Free Project Plan item
        /// </summary>
        public string? WorkSpace;
        /// <summary>
        /// Attached Employee
        /// </summary>
        public string? Employee;
        /// <summary>
        /// Transaction Type
        /// </summary>
        public string? TransType;
        /// <summary>
        /// VAT
        /// </summary>
        public string? Vat;
        /// <summary>
        /// Attached Fixed Asset
        /// </summary>
        public string? Asset;
        /// <summary>
        /// The amounts debit or credit the account
        /// </summary>
        public DCPostType DCPostType;
        /// <summary>
        /// Indicate the accounttype.
        /// </summary>
        public GLJournalAccountType AccountType;
        /// <summary>
        /// Posting Account
        /// </summary>
        public string? Account;
        /// <summary>
        /// Posting Voucher
        /// </summary>
        public int Voucher;
        /// <summary>
        /// Posting Invoice
        /// </summary>
        public string? Invoice;
        /// <summary>
        /// Posting Document referense
        /// </summary>
        public int DocumentRef;
        /// <summary>
        /// If the VAT amount has been deducted from the amount. Set this field when the VAT code is not Included, but the amount is including VAT.
        /// </summary>
        public bool VatHasBeenDeducted;
        /// <summary>
        /// Settlement is done by voucher
        /// </summary>
        public bool SettleIsVoucher { get => SettleType == SettleValueType.Voucher; set => SettleType = value ? SettleValueType.Voucher : SettleValueType.None; }
        /// <summary>
        /// Flags to control or check system behavior
        /// </summary>
        private byte _Flags;
        /// <summary>
        /// Ignore print currency differences in payments mechanism 
        /// </summary>
        public bool IgnoreCurDif { get => (_Flags & 1) != 0; set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        /// <summary>
        /// Force settlement
        /// </summary>
        public bool ForceSettlement { get => (_Flags & 2) != 0; set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        /// <summary>
        /// Use VAT Entered amount from VAT.VATPaymentAccount when settling Invoice 
        /// </summary>
        public bool UseVATEntered { get => (_Flags & 4) != 0; set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }

        /// <summary>
        /// Skips cost allocation for this line. It is carried only as pack flag 1024 and has no
        /// bytes of its own in the stream.
        /// </summary>
        public bool DoNotAllocate;
        /// <summary>
        /// Correction line.
        /// </summary>
        public bool Correction;
        /// <summary>
        /// Transaction text
        /// </summary>
        public string? Text;
        /// <summary>
        /// Note
        /// </summary>
        public string? Note;
        /// <summary>
        /// Indicate voucher to voucher settlement. When 0 , no settlement . When > 0 indicate exising vouchers . When -1 is mean new voucher
        /// </summary>
        public string? Settlements;
        /// <summary>
        /// Validate whether the settlement if perform by voucher or invoice. If invoice and expcept for NoSettlement then Settlements = Invoice and SettleType is None
        /// </summary>
        public SettleValueType SettleType;
        /// <summary>
        /// If set unique to show actual GLStandard transaction
        /// </summary>
        public string? ReferenceNumber;
        /// <summary>
        /// Nonzero only on spread lines; it is written under pack flag 32768 and left at 0 when
        /// that flag is absent.
        /// </summary>
        public int SplitRowId;
        /// <summary>
        /// Doing period spreading , it is period start date. This only used when posting is accrual 
        /// </summary>
        public short SplitStartDate;
        /// <summary>
        /// Doing period spreading , it is period end date. This only used when posting is accrual 
        /// </summary>
        public short SplitEndDate;
        /// <summary>
        /// Do not post line . When splitting line, Skip original line and post spreading lines normally
        /// </summary>
        public bool SkipLineOnPosting;
        /// <summary>
        /// Payment information 
        /// </summary>
        public string? PaymentId;
        /// <summary>
        /// SWIFT code
        /// </summary>
        public string? SWIFT;
        /// <summary>
        /// Project text
        /// </summary>
        public string? ProjectText;
        /// <summary>
        /// Order Number
        /// </summary>
        public int OrderNumber;
        /// <summary>
        /// Adding Payment Method 
        /// </summary>
        public byte PaymentMethod;

        /// <summary>
        /// Holds dimensions 1 to 5 at indexes 0 to 4. Index 0 of GetDim and SetDim maps to Account
        /// instead. The array is created lazily and may stay null.
        /// </summary>
        internal string[]? Dimensions;
        /// <summary>
        /// Get <see cref="Torlatec.DataModel.GLJournalLine"/> dimension value
        /// </summary>
        /// <param name="index">index of Financial dimension</param>
        /// <returns></returns>
        public string? GetDim(int index)
        {
            if (index < 0) return null;
            if (index == 0) return Account;
            // Dimension n is stored at Dimensions[n - 1], so index 5 reads the last slot of a
            // five-element array.
            if (Dimensions != null && index <= Dimensions.Length)
                return Dimensions[index - 1];
            return null;
        }

        /// <summary>
        /// Set <see cref="Torlatec.DataModel.GLJournalLine"/> dimension value
        /// </summary>
        /// <param name="index">index of Financial dimension</param>
        /// <param name="value">value of Financial dimension</param>
        public void SetDim(int index, string? value)
        {
            // Only Account and five dimensions exist. Indexes outside 0 to 5 are ignored silently
            // instead of throwing.
            if (index < 0 || index > 5)
                return;
            if (index == 0)
                Account = value;
            else
            {
                if (Dimensions == null)
                {
                    // Clearing a dimension that was never set does not allocate the array, so a
                    // line without dimensions still streams as a single zero byte.
                    if (value == null)
                        return;
                    Dimensions = new string[5];
                }
                Dimensions[index - 1] = value;
            }
        }

        /// <summary>
        /// Version 8 writes Invoice as a string. Clients below API 84 get version 7, where Invoice
        /// must be numeric.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 84)
                return 7;
            return 8;
        }
        public int ClassId() { return 114; }

        /// <summary>
        /// Fields are written in a fixed order and loadFields must read them in exactly the same
        /// order. Optional fields are preceded by packFlags, and each set bit means its value
        /// follows in the stream.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            int packFlags = 0;

            if (Invoice != null)
                packFlags |= 1;

            if (Text != null)
                packFlags |= 2;

            if (DueDate.HasValue())
                packFlags |= 4;

            if (DocumentDate.HasValue())
                packFlags |= 8;

            if (DCPostType != 0)
                packFlags |= 16;

            if ((byte)AccountType != 0)
                packFlags |= 32;

            if (VatHasBeenDeducted)
                packFlags |= 64;

            if (AmountCur != 0d)
                packFlags |= 128;

            if (Vat.HasValue())
                packFlags |= 256;

            if (TransType.HasValue())
                packFlags |= 512;

            if (DoNotAllocate)
                packFlags |= 1024;

            if (Settlements != null)
            {
                packFlags |= 2048;
                // Bit 4096 is only meaningful together with 2048, because SettleType is sent only
                // when Settlements is present.
                if (SettleType != SettleValueType.None)
                    packFlags |= 4096;
            }
            // Task is written only inside the Project block, so a Task without a Project is
            // dropped from the stream.
            if (Project.HasValue())
                packFlags |= 8192;

            if (PrCategory.HasValue())
                packFlags |= 16384;

            if (SplitRowId != 0)
                packFlags |= 32768;

            if (Note != null)
                packFlags |= 65536;

            if (UsedCachDiscount != 0d)
                packFlags |= 131072;

            if (VatAmountFixed != 0d)
                packFlags |= 262144;

            if (Correction)
                packFlags |= 524288;

            if (DocumentRef != 0)
                packFlags |= 1048576;

            if (ReferenceNumber != null)
                packFlags |= 2097152;

            if (Qty != 0d)
                packFlags |= 4194304;

            if (Task.HasValue())
                packFlags |= 8388608;

            if (ProjectText != null)
                packFlags |= 16777216;

            if (WorkSpace.HasValue())
                packFlags |= 33554432;

            if (Employee.HasValue())
                packFlags |= 67108864;

            if (OrderNumber != 0)
                packFlags |= 134217728;

            // Bits 1 through 134217728 (bit 27) are in use. A new optional field needs a new bit
            // and matching code on both write and read.
            w.writeNum(packFlags);

            w.write(Account);
            w.writeMoney(Amount);
            w.writeNum(Voucher);
            if ((packFlags & 1) != 0)
            {
                if (SaveVersion >= 8)
                    w.writeNotNullStr(Invoice);
                else
                    w.writeNum(NumberConvert.GetOnlyNumbers(Invoice));
            }
            if ((packFlags & 1048576) != 0)
                w.writeNum(DocumentRef);
            if ((packFlags & 2) != 0)
                w.writeNotNullStr(Text);
            w.writeSmallDate(Date);
            if ((packFlags & 4) != 0)
                w.writeSmallDate(DueDate);
            if ((packFlags & 8) != 0)
                w.writeSmallDate(DocumentDate);
            if ((packFlags & 16) != 0)
                w.writeByte((byte)DCPostType);
            if ((packFlags & 32) != 0)
                w.writeByte((byte)AccountType);
            // The byte for IgnoreCurDif, ForceSettlement and UseVATEntered is always written, with
            // no pack bit.
            w.writeByte(_Flags);
            if ((packFlags & 512) != 0)
                w.write(TransType);
            if ((packFlags & 256) != 0)
                w.write(Vat);
            if ((packFlags & 8192) != 0)
            {
                w.write(Project);
                if ((packFlags & 8388608) != 0)
                    w.write(Task);
            }
            if ((packFlags & 16384) != 0)
                w.write(PrCategory);
            if ((packFlags & 33554432) != 0)
                w.write(WorkSpace);
            if ((packFlags & 67108864) != 0)
                w.write(Employee);
            if ((packFlags & 131072) != 0)
                w.writeMoney(UsedCachDiscount);
            if ((packFlags & 262144) != 0)
                w.writeMoney(VatAmountFixed);
            if ((packFlags & 128) != 0)
            {
                w.writeMoney(AmountCur);
                // Currency travels only with a nonzero AmountCur. A null Currency is sent as 0.
                w.writeByte((byte)Currency.GetValueOrDefault());
            }
            if ((packFlags & 2048) != 0)
                w.writeNotNullStr(Settlements);
            if ((packFlags & 32768) != 0)
                w.writeNum(SplitRowId);
            if ((packFlags & 65536) != 0)
                w.writeNotNullStr(Note);

            if ((packFlags & 2097152) != 0)
                w.writeNotNullStr(ReferenceNumber);

            if ((packFlags & 4194304) != 0)
                w.writeMoney(Qty);

            if ((packFlags & 16777216) != 0)
                w.writeNotNullStr(ProjectText);

            if ((packFlags & 134217728) != 0)
                w.writeNum(OrderNumber);

            if (Dimensions == null)
            {
                w.writeByte0();
                return;
            }

            var dimlen = Dimensions.Length;
            // Trailing null dimensions are trimmed. For example, values in slots 0 and 2 give a
            // count of 3.
            while (dimlen > 0 && Dimensions[dimlen - 1] == null)
                dimlen--;

            w.writeByte((byte)dimlen);
            // Dimensions are written from the last to the first, and loadFields fills them back in
            // the same reverse order.
            while (--dimlen >= 0)
                w.writeString(Dimensions[dimlen]);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only versions 7 and 8 are readable. The Invoice format depends on which one was
            // used.
            if (SavedWithVersion < 7 || SavedWithVersion > 8)
                VersionException.Exit(this, SavedWithVersion);
            var pack = (int)r.readNum();

            Account = r.readString();
            Amount = r.readMoney();
            Voucher = (int)r.readNum();
            if ((pack & 1) != 0)
            {
                if (SavedWithVersion >= 8)
                    Invoice = r.readString(20);
                else
                    Invoice = NumberConvert.ToStringNull(r.readNum());
            }

            if ((pack & 1048576) != 0)
                DocumentRef = (int)r.readNum();
            if ((pack & 2) != 0)
                Text = r.readString(50);
            Date = r.readSmallDate();
            if ((pack & 4) != 0)
                DueDate = r.readSmallDate();
            if ((pack & 8) != 0)
                DocumentDate = r.readSmallDate();
            if ((pack & 16) != 0)
                DCPostType = (DCPostType)r.readByte();
            if ((pack & 32) != 0)
                AccountType = (GLJournalAccountType)r.readByte();
            _Flags = r.readByte();
            if ((pack & 512) != 0)
                TransType = r.readString();
            if ((pack & 256) != 0)
                Vat = r.readString();
            if ((pack & 8192) != 0)
            {
                Project = r.readString();
                if ((pack & 8388608) != 0)
                    Task = r.readString();
            }
            if ((pack & 16384) != 0)
                PrCategory = r.readString();
            if ((pack & 33554432) != 0)
                WorkSpace = r.readString();
            if ((pack & 67108864) != 0)
                Employee = r.readString();
            // These booleans have no payload. They come straight from pack bits, so a cleared bit
            // resets them to false.
            VatHasBeenDeducted = (pack & 64) != 0;
            Correction = (pack & 524288) != 0;
            DoNotAllocate = (pack & 1024) != 0;

            if ((pack & 131072) != 0)
                UsedCachDiscount = r.readMoney();
            if ((pack & 262144) != 0)
                VatAmountFixed = r.readMoney();
            if ((pack & 128) != 0)
            {
                AmountCur = r.readMoney();
                Currency = (Currencies)r.readByte();
            }
            if ((pack & 2048) != 0)
            {
                Settlements = r.readString();
                // Settlement type is reduced to None or Voucher. Any other SettleValueType does
                // not survive a round trip.
                SettleType = (pack & 4096) == 0 ? SettleValueType.None : SettleValueType.Voucher;
            }
            if ((pack & 32768) != 0)
                SplitRowId = (int)r.readNum();
            if ((pack & 65536) != 0)
                Note = r.readString(300);

            if ((pack & 2097152) != 0)
                ReferenceNumber = r.readString(20);

            if ((pack & 4194304) != 0)
                Qty = r.readMoney();

            if ((pack & 16777216) != 0)
                ProjectText = r.readString(1000);

            if ((pack & 134217728) != 0)
                OrderNumber = (int)r.readNum();

            int dimlen = r.readByte();
            if (dimlen > 0)
            {
                // Always allocates five slots whatever count was read, so SetDim can later write
                // any index up to 5.
                Dimensions = new string[5];
                while (--dimlen >= 0)
                    Dimensions[dimlen] = r.readString();
            }
        }
    }
}

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Result from <see cref="Torlatec.ClientTools.DataModel.GLPostingLine"/> API.Post 
    /// </summary>
    public class PostingResult : TorlatecStreamableEntity
    {
        /// <summary>
        /// Filled only on the reading side, for simulated postings, and saveFields never writes it.
        /// </summary>
        public GLTrans?[]? SimulatedTrans;
        public AccountPostingBalance[]? AccountBalance;
        public GLClosingSheetLine[]? ClosingLines;
        /// <summary>
        /// Posted reference if journal is saved
        /// </summary>
        public int JournalPostedlId;

        /// <summary>
        /// Invoice number / counter generated for the posting
        /// </summary>
        public int InvoiceNumber;

        /// <summary>
        /// Zero means success. A nonzero value switches the stream to the error layout, which
        /// carries Counter, Account, ErrorValue and ErrorProperty.
        /// </summary>
        public ErrorCodes Err;
        /// <summary>
        /// Index of GLPosting entity that caused the error
        /// </summary>
        public int Counter;
        /// <summary>
        /// <see cref="Torlatec.ClientTools.DataModel.GLPostingLine"/> Account with error
        /// </summary>
        public string? Account;

        /// <summary>
        /// Property name that caused the error
        /// </summary>
        public string? ErrorProperty;
        /// <summary>
        /// Value that caused the error
        /// </summary>
        public string? ErrorValue;

        /// <summary>
        /// Version 2 adds InvoiceNumber, and clients below API 84 get version 1 without it.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 90)
            {
                if (ClientAPIVersion < 84)
                    return 1;
                return 2;
            }
            return 3;
        }
        public int ClassId() { return 113; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum((int)Err);
            if (Err != 0)
            {
                w.writeNum(Counter);
                w.writeString(Account);
                w.writeString(ErrorValue);
                w.writeString(ErrorProperty);
            }
            else
            {
                // The zero byte is the "not simulated" marker that loadFields checks with
                // readBoolean before it reads JournalPostedlId.
                w.writeByte0(); // posting went okay
                w.writeNum(JournalPostedlId);
                if (SaveVersion >= 2)
                    w.writeNum(InvoiceNumber);
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 1 || SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);
            Err = (ErrorCodes)r.readNum();
            if (Err != 0)
            {
                Counter = (int)r.readNum();
                Account = r.readString();
                ErrorValue = r.readString();
                ErrorProperty = r.readString();
            }
            else
            {
                if (r.readBoolean())
                {
                    // A simulation result is built as the type the caller passed in r.type, with
                    // GLTrans used when none was given.
                    Type? t = r.type ?? typeof(GLTrans);
                    SimulatedTrans = (GLTrans[]?)r.ToArray(t);

                    if (r.readBoolean())
                        AccountBalance = (AccountPostingBalance[])r.ToArray(typeof(AccountPostingBalance));

                    if (r.readBoolean())
                        ClosingLines = (GLClosingSheetLine[])r.ToArray(typeof(GLClosingSheetLine));
                }
                else
                {
                    JournalPostedlId = (int)r.readNum();

                    if (SavedWithVersion >= 2)
                        InvoiceNumber = (int)r.readNum();
                }
            }
        }
    }
}

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Account balance returned from a posting
    /// </summary>
    public class AccountPostingBalance : TorlatecStreamableEntity
    {
        /// <summary>
        /// RowId of the posted account
        /// </summary>
        public int AccountRowId;
        /// <summary>
        /// Amount before posting
        /// </summary>
        public double BalanceBefore;
        /// <summary>
        /// Posted amount
        /// </summary>
        public double PostingAmount;

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 112; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(AccountRowId);
            w.writeMoney(BalanceBefore);
            w.writeMoney(PostingAmount);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            AccountRowId = (int)r.readNum();
            BalanceBefore = r.readMoney();
            PostingAmount = r.readMoney();
        }
    }
}

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Result from <see cref="Torlatec.ClientTools.DataModel.StandardGLAccount"/> API.Post , this is not a standard financial posting table, it is Standard GL Accont C4 Addin uses for validating settings.
    /// </summary>
    public class StandardGLAccount : TorlatecStreamableEntity
    {
        /// <summary>
        /// The leading zero byte lets the result be read as the "not simulated" case of
        /// PostingResult.
        /// </summary>
        public string? _Account, _Name;
        public byte _AccountType;
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 125; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeString(_Account);
            w.writeString(_Name);
            w.write(_AccountType);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            _Account = r.readString();
            _Name = r.readString();
            _AccountType = r.readByte();
        }
    }
}
