/*
 * Wraps company settings, company number counters and SMTP email setups as bindable client
 * objects, with a static text class that supplies their translated labels. Display attributes name
 * a property on a ResourceType class, and the label is read from that static property at display
 * time. Each setter on the settings and SMTP wrappers writes the inherited backing field first and
 * then raises PropertyChanged under the public property name, so a bound control re-reads the new
 * value. A few properties turn stored numbers or enums into display strings through AppEnums
 * lists, and back again on set. CompanyNumberClient has getters only.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Display attributes in this file look up labels here by property name, so a Display(Name =
    /// "X") with this ResourceType needs a public static X on this class. Each getter calls
    /// Localization.lookup every time it is read, so a label follows whatever language is active
    /// when the label is shown. Some property names differ from their lookup keys. For example,
    /// Payment reads the "Collection" key.
    /// </summary>
    public class CompanySettingsClientText
    {
        /// <summary>
        /// The "DebtorVoucherSerie" key labels both the debtor and the creditor voucher series
        /// properties, because both use Display(Name = "VoucherSerie").
        /// </summary>
        public static string VoucherSerie { get { return Torlatec.ClientTools.Localization.lookup("DebtorVoucherSerie"); } }
        public static string UseVoucherAsInvoice { get { return Torlatec.ClientTools.Localization.lookup("InvoiceEQVoucher"); } }
        public static string InventoryJournalSerie { get { return Torlatec.ClientTools.Localization.lookup("InvJournal"); } }
        public static string TMJournalVoucherSerie { get { return Torlatec.ClientTools.Localization.lookup("TimeRegistration"); } }
        public static string ProjectOrderVoucherSerie { get { return Torlatec.ClientTools.Localization.lookup("ProjectOrders"); } }
        public static string SalesOrder { get { return Torlatec.ClientTools.Localization.lookup("SalesOrder"); } }
        public static string PurchaseOrder { get { return Torlatec.ClientTools.Localization.lookup("PurchaseOrder"); } }
        public static string SalesOffer { get { return Torlatec.ClientTools.Localization.lookup("Offer"); } }
        public static string SalesInvoice { get { return Torlatec.ClientTools.Localization.lookup("Invoice"); } }
        public static string RoundingStart { get { return Torlatec.ClientTools.Localization.lookup("TimeFrom"); } }
        public static string RoundingStop { get { return Torlatec.ClientTools.Localization.lookup("TimeTo"); } }
        public static string GDPRjoinDebtor { get { return Torlatec.ClientTools.Localization.lookup("GDPRjoinDebtor"); } }
        public static string GDPRjoinCreditor { get { return Torlatec.ClientTools.Localization.lookup("GDPRjoinCreditor"); } }
        public static string GDPRYears { get { return Torlatec.ClientTools.Localization.lookup("Years"); } }
        public static string AutoGDPR { get { return Torlatec.ClientTools.Localization.lookup("AutoGDPR"); } }
        public static string PackNote { get { return Torlatec.ClientTools.Localization.lookup("PackNote"); } }
        public static string ProductionOrder { get { return Torlatec.ClientTools.Localization.lookup("ProductionOrder"); } }
        public static string OrgNumber { get { return Torlatec.ClientTools.Localization.lookup("OrgNumber"); } }
        public static string MaxPennyDif { get { return Torlatec.ClientTools.Localization.lookup("MaxPennyDif"); } }
        public static string ProjectDimFromTrans { get { return Torlatec.ClientTools.Localization.lookup("ProjectDimFromTrans"); } }
        /// <summary>
        /// Joins two translated texts through Util.ConcatParenthesis: the "ItemNumber" text and the
        /// "ZeroInvoice" text.
        /// </summary>
        public static string ZeroInvoiceItem { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("ItemNumber"), Torlatec.ClientTools.Localization.lookup("ZeroInvoice")); } }
        /// <summary>
        /// The "EmailForOBJ" translation is used as a composite format string with the "Approval"
        /// text as argument {0}. A translation without {0} drops the argument. A translation with
        /// {1} or higher throws FormatException.
        /// </summary>
        public static string ApproveSMTP { get { return string.Format(Torlatec.ClientTools.Localization.lookup("EmailForOBJ"), Torlatec.ClientTools.Localization.lookup("Approval")); } }
        public static string OneTimeDebtor { get { return Torlatec.ClientTools.Localization.lookup("OneTimeDebtor"); } }
        public static string OneTimeCreditor { get { return Torlatec.ClientTools.Localization.lookup("OneTimeCreditor"); } }
        public static string Payment { get { return Torlatec.ClientTools.Localization.lookup("Collection"); } }
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("Number"); } }
        public static string Type { get { return Torlatec.ClientTools.Localization.lookup("Type"); } }
        /// <summary>
        /// Joins the "GraceDays" and "CashDiscount" texts in the same way as ZeroInvoiceItem.
        /// </summary>
        public static string GraceDays { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("GraceDays"), Torlatec.ClientTools.Localization.lookup("CashDiscount")); } }
        /// <summary>
        /// The second part is the "eInvoice" text, one space character and the "Fee" text
        /// lower-cased with the current culture. Adding the char to a string gives a string, so no
        /// number arithmetic happens here.
        /// </summary>
        public static string EDeliveryFee { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("ItemNumber"), Torlatec.ClientTools.Localization.lookup("eInvoice") + ' ' + Torlatec.ClientTools.Localization.lookup("Fee").ToLower()); } }
    }

    /// <summary>
    /// Every settable property follows the same order: assign the inherited field, then notify.
    /// Notification fires even when the value is unchanged. The notified name is the property name,
    /// not the field name, which matters where they differ, as in PurchaseOrder and _PurchaceOrder.
    /// </summary>
    public class CompanySettingsClient : CompanySettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Exposes the inherited CompanyId read-only as the key column. Its label comes from
        /// CompanyClientText, not from this file's text class.
        /// </summary>
        [Display(Name = "CompanyId", ResourceType = typeof(CompanyClientText))]
        [Key]
        public int PrimaryKeyId { get { return CompanyId; } }

        /// <summary>
        /// ForeignKey ties the value to NumberSerie rows for lookups. The setter stores any string,
        /// null included, without checking it.
        /// </summary>
        [Display(Name = "VoucherSerie", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        public string DebtorVoucherSerie
        {
            get { return _DebtorVoucherSerie; }
            set
            {
                // The field is written before the event is raised, so a handler that reads
                // DebtorVoucherSerie during the event already sees the new value.
                _DebtorVoucherSerie = value;
                NotifyPropertyChanged("DebtorVoucherSerie");
            }
        }

        /// <summary>
        /// Shares the "VoucherSerie" label with DebtorVoucherSerie, so the two columns show the
        /// same caption text.
        /// </summary>
        [Display(Name = "VoucherSerie", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        public string CreditorVoucherSerie
        {
            get { return _CreditorVoucherSerie; }
            set
            {
                _CreditorVoucherSerie = value;
                NotifyPropertyChanged("CreditorVoucherSerie");
            }
        }

        [Display(Name = "UseVoucherAsInvoice", ResourceType = typeof(CompanySettingsClientText))]
        public bool UseVoucherAsInvoice
        {
            get { return _UseVoucherAsInvoice; }
            set
            {
                _UseVoucherAsInvoice = value;
                NotifyPropertyChanged("UseVoucherAsInvoice");
            }
        }

        [Display(Name = "SalesOrder", ResourceType = typeof(CompanySettingsClientText))]
        public int SalesOrder
        {
            get { return _SalesOrder; }
            set
            {
                _SalesOrder = value;
                NotifyPropertyChanged("SalesOrder");
            }
        }

        [Display(Name = "PurchaseOrder", ResourceType = typeof(CompanySettingsClientText))]
        public int PurchaseOrder
        {
            // Reads and writes the inherited field _PurchaceOrder, spelled as it is declared,
            // while notifying as "PurchaseOrder".
            get { return _PurchaceOrder; }
            set
            {
                _PurchaceOrder = value;
                NotifyPropertyChanged("PurchaseOrder");
            }
        }


        [Display(Name = "SalesOffer", ResourceType = typeof(CompanySettingsClientText))]
        public int SalesOffer
        {
            get { return _SalesOffer; }
            set
            {
                _SalesOffer = value;
                NotifyPropertyChanged("SalesOffer");
            }
        }

        [Display(Name = "SalesInvoice", ResourceType = typeof(CompanySettingsClientText))]
        public int SalesInvoice
        {
            get { return _SalesInvoice; }
            set
            {
                _SalesInvoice = value;
                NotifyPropertyChanged("SalesInvoice");
            }
        }

        [Display(Name = "PackNote", ResourceType = typeof(CompanySettingsClientText))]
        public int PackNote
        {
            get { return _PackNote; }
            set
            {
                _PackNote = value;
                NotifyPropertyChanged("PackNote");
            }
        }

        [Display(Name = "ProductionOrder", ResourceType = typeof(CompanySettingsClientText))]
        public int ProductionOrder
        {
            get { return _ProductionOrder; }
            set
            {
                _ProductionOrder = value;
                NotifyPropertyChanged("ProductionOrder");
            }
        }


        [Display(Name = "OrgNumber", ResourceType = typeof(CompanySettingsClientText))]
        public int OrgNumber
        {
            get { return _OrgNumber; }
            set
            {
                _OrgNumber = value;
                NotifyPropertyChanged("OrgNumber");
            }
        }

        /// <summary>
        /// A double setting. The setter passes any value through, including negatives and NaN.
        /// </summary>
        [Display(Name = "MaxPennyDif", ResourceType = typeof(CompanySettingsClientText))]
        public double MaxPennyDif
        {
            get { return _MaxPennyDif; }
            set
            {
                _MaxPennyDif = value;
                NotifyPropertyChanged("MaxPennyDif");
            }
        }

        [Display(Name = "TMJournalVoucherSerie", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        public string TMJournalVoucherSerie
        {
            get { return _TMJournalVoucherSerie; }
            set
            {
                _TMJournalVoucherSerie = value;
                NotifyPropertyChanged("TMJournalVoucherSerie");
            }
        }

        [Display(Name = "ProjectOrderVoucherSerie", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
        public string ProjectOrderVoucherSerie
        {
            get { return _ProjectOrderVoucherSerie; }
            set
            {
                _ProjectOrderVoucherSerie = value;
                NotifyPropertyChanged("ProjectOrderVoucherSerie");
            }
        }

        [Display(Name = "ProjectDimFromTrans", ResourceType = typeof(CompanySettingsClientText))]
        public bool ProjectDimFromTrans
        {
            get { return _ProjectDimFromTrans; }
            set
            {
                _ProjectDimFromTrans = value;
                NotifyPropertyChanged("ProjectDimFromTrans");
            }
        }

        /// <summary>
        /// Takes its label from GLDailyJournalText's "OneVoucherForAll" rather than from this
        /// file's text class.
        /// </summary>
        [Display(Name = "OneVoucherForAll", ResourceType = typeof(GLDailyJournalText))]
        public bool OneVoucherForAllTM
        {
            get { return _OneVoucherForAllTM; }
            set
            {
                _OneVoucherForAllTM = value;
                NotifyPropertyChanged("OneVoucherForAllTM");
            }
        }

        /// <summary>
        /// Points at an InvItem key. The stored value is the item key string.
        /// </summary>
        [Display(Name = "ZeroInvoiceItem", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        public string ZeroInvoiceItem
        {
            get { return _ZeroInvoiceItem; }
            set
            {
                _ZeroInvoiceItem = value;
                NotifyPropertyChanged("ZeroInvoiceItem");
            }
        }

        /// <summary>
        /// Points at a CompanySMTP row, so it can hold the Number of a CompanySMTPClient defined
        /// below.
        /// </summary>
        [Display(Name = "ApproveSMTP", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(CompanySMTP))]
        public string ApproveSMTP
        {
            get { return _ApproveSMTP; }
            set
            {
                _ApproveSMTP = value;
                NotifyPropertyChanged("ApproveSMTP");
            }
        }

        /// <summary>
        /// Stored as a byte position in the AppEnums.TMRounding list and shown as that list's text.
        /// If the list text at position 2 is selected, IndexOf gives 2, the byte stores 2, and the
        /// getter turns 2 back into the same text.
        /// </summary>
        [Display(Name = "RoundingStart", ResourceType = typeof(CompanySettingsClientText))]
        [AppEnum(EnumName = "TMRounding")]
        public string RoundingStart
        {
            get { return AppEnums.TMRounding.ToString(_RoundingStart); }
            set
            {
                // A null value leaves the stored byte as it was, but the change event still fires,
                // so a bound control re-reads and shows the previous text.
                if (value != null)
                    _RoundingStart = (byte)AppEnums.TMRounding.IndexOf(value);
                NotifyPropertyChanged("RoundingStart");

            }
        }

        [Display(Name = "RoundingStop", ResourceType = typeof(CompanySettingsClientText))]
        [AppEnum(EnumName = "TMRounding")]
        public string RoundingStop
        {
            // Same byte-position mapping as RoundingStart, against the same TMRounding list.
            get { return AppEnums.TMRounding.ToString(_RoundingStop); }
            set
            {
                // As in RoundingStart, null keeps the old value while the notification below still
                // runs.
                if (value != null)
                    _RoundingStop = (byte)AppEnums.TMRounding.IndexOf(value);

                NotifyPropertyChanged("RoundingStop");
            }
        }

        /// <summary>
        /// Holds a Debtor key. The property name refers to GDPR, and its label comes from the
        /// "GDPRjoinDebtor" text.
        /// </summary>
        [Display(Name = "GDPRjoinDebtor", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        public string GDPRjoinDebtor
        {
            get { return _GDPRjoinDebtor; }
            set
            {
                _GDPRjoinDebtor = value;
                NotifyPropertyChanged("GDPRjoinDebtor");
            }
        }

        /// <summary>
        /// Creditor counterpart of GDPRjoinDebtor, pointing at a Creditor key.
        /// </summary>
        [Display(Name = "GDPRjoinCreditor", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        public string GDPRjoinCreditor
        {
            get { return _GDPRjoinCreditor; }
            set
            {
                _GDPRjoinCreditor = value;
                NotifyPropertyChanged("GDPRjoinCreditor");
            }
        }

        /// <summary>
        /// Exposed as int but stored in a byte field, so only 0 to 255 survive a round trip.
        /// </summary>
        [Display(Name = "GDPRYears", ResourceType = typeof(CompanySettingsClientText))]
        public int GDPRYears
        {
            get { return _GDPRYears; }
            set
            {
                // The unchecked cast keeps the low 8 bits: 300 becomes 44 (300 minus 256), and -1
                // becomes 255. The getter then returns the truncated value.
                _GDPRYears = (byte)value;
                NotifyPropertyChanged("GDPRYears");
            }
        }

        [Display(Name = "AutoGDPR", ResourceType = typeof(CompanySettingsClientText))]
        public bool AutoGDPR
        {
            get { return _AutoGDPR; }
            set
            {
                _AutoGDPR = value;
                NotifyPropertyChanged("AutoGDPR");
            }
        }

        /// <summary>
        /// Like GDPRYears, an int view of a byte field. Its label comes from the "GraceDays" text
        /// joined with the "CashDiscount" text.
        /// </summary>
        [Display(Name = "GraceDays", ResourceType = typeof(CompanySettingsClientText))]
        public int GraceDays
        {
            get { return _GraceDays; }
            set
            {
                // Unchecked byte cast: 256 is stored as 0 and 257 as 1.
                _GraceDays = (byte)value;
                NotifyPropertyChanged("GraceDays");
            }
        }

        /// <summary>
        /// Holds a Debtor key. OneTimeCreditor below does the same against Creditor.
        /// </summary>
        [Display(Name = "OneTimeDebtor", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        public string OneTimeDebtor
        {
            get { return _OneTimeDebtor; }
            set
            {
                _OneTimeDebtor = value;
                NotifyPropertyChanged("OneTimeDebtor");
            }
        }

        [Display(Name = "OneTimeCreditor", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        public string OneTimeCreditor
        {
            get { return _OneTimeCreditor; }
            set
            {
                _OneTimeCreditor = value;
                NotifyPropertyChanged("OneTimeCreditor");
            }
        }

        /// <summary>
        /// Labelled "Payment", which resolves to the "Collection" text, and linked to PaymentTerm
        /// keys. The one-line setter keeps the same assign-then-notify order as the others.
        /// </summary>
        [Display(Name = "Payment", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(PaymentTerm))]
        public string PaymentForCollection
        {
            get { return _PaymentForCollection; }
            set { _PaymentForCollection = value; NotifyPropertyChanged("PaymentForCollection"); }
        }
        /// <summary>
        /// Points at an InvItem key. Its label joins the "ItemNumber" text with the lower-cased
        /// eInvoice fee text.
        /// </summary>
        [Display(Name = "EDeliveryFee", ResourceType = typeof(CompanySettingsClientText))]
        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        public string EDeliveryFee
        {
            get { return _EDeliveryFee; }
            set
            {
                _EDeliveryFee = value;
                NotifyPropertyChanged("EDeliveryFee");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise a change notification for any name, including names of
        /// inherited fields that have no wrapper here. When no handler is attached, nothing
        /// happens.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The ClientTable flags turn off inserting and deleting. With getters only, rows of this type
    /// can be listed but not edited through these properties.
    /// </summary>
    [ClientTable(LabelKey = "NextNumber", Backup = true, CanDelete = false, CanInsert = false)]
    public class CompanyNumberClient : CompanyNumber
    {
        /// <summary>
        /// The number type acts as the row key.
        /// </summary>
        [Display(Name = "Type", ResourceType = typeof(CompanySettingsClientText))]
        [Key]
        public CompanyNumberType RowType { get { return _RowType; } }


        /// <summary>
        /// The stored counter value, exposed read-only.
        /// </summary>
        [Display(Name = "Number", ResourceType = typeof(CompanySettingsClientText))]
        public int Number { get { return _Number; } }

    }

    /// <summary>
    /// An editable email server setup. All of its labels except Unicode come from
    /// DebtorEmailSetupClientText. CompanySettingsClient.ApproveSMTP refers to rows of this type by
    /// Number.
    /// </summary>
    [ClientTable(LabelKey = "EmailSetup")]
    public class CompanySMTPClient : CompanySMTP, INotifyPropertyChanged
    {
        /// <summary>
        /// The annotations mark Number as a required key of at most 10 characters. The setter
        /// itself stores any value and applies none of these checks.
        /// </summary>
        [Display(Name = "Number", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(10)]
        [Key]
        [Required]
        public string Number
        {
            get { return _Number; }
            set
            {
                _Number = value;
                NotifyPropertyChanged("Number");
            }
        }
        [Display(Name = "Name", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(40)]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        [Display(Name = "Language", ResourceType = typeof(DebtorEmailSetupClientText))]
        [AppEnum(EnumName = "Language")]
        public string Language
        {
            // The enum is shown by its position in the AppEnums.Language list. That list order
            // must match the numeric values of Torlatec.Common.Language.
            get { return AppEnums.Language.ToString((int)_Language); }
            set
            {
                // Unlike RoundingStart, a null value returns before notifying, so no change event
                // fires at all.
                if (value == null)
                    return;
                // IndexOf's int is cast straight to the enum with no byte truncation. A text
                // missing from the list therefore stores whatever number IndexOf returns.
                _Language = (Torlatec.Common.Language)AppEnums.Language.IndexOf(value);
                NotifyPropertyChanged("Language");
            }
        }

        [Display(Name = "IsDefault", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool Default
        {
            get { return _Default; }
            set
            {
                _Default = value;
                NotifyPropertyChanged("Default");
            }
        }

        [Display(Name = "Host", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string Host
        {
            get { return _Host; }
            set
            {
                _Host = value;
                NotifyPropertyChanged("Host");
            }
        }

        /// <summary>
        /// Required only rejects null, and an int is never null, so 0 passes it.
        /// </summary>
        [Display(Name = "Port", ResourceType = typeof(DebtorEmailSetupClientText))]
        [Required]
        public int Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                NotifyPropertyChanged("Port");
            }
        }

        [Display(Name = "SmtpUser", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string SmtpUser
        {
            get { return _SmtpUser; }
            set
            {
                _SmtpUser = value;
                NotifyPropertyChanged("SmtpUser");
            }
        }

        [Display(Name = "UseSSL", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool UseSSL
        {
            // The public name UseSSL maps to the inherited _Ssl field. The notification uses the
            // public name.
            get { return _Ssl; }
            set
            {
                _Ssl = value;
                NotifyPropertyChanged("UseSSL");
            }
        }

        /// <summary>
        /// DataType.EmailAddress marks the field for display and editors as an address. It does not
        /// check the address format. The backing field is _SendFrom.
        /// </summary>
        [Display(Name = "EmailSendFrom", ResourceType = typeof(DebtorEmailSetupClientText))]
        [DataType(DataType.EmailAddress)]
        public string EmailSendFrom
        {
            get { return _SendFrom; }
            set
            {
                _SendFrom = value;
                NotifyPropertyChanged("EmailSendFrom");
            }
        }

        [Display(Name = "NameInEmail", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(60)]
        public string NameInEmail
        {
            get { return _NameInEmail; }
            set
            {
                _NameInEmail = value;
                NotifyPropertyChanged("NameInEmail");
            }
        }

        /// <summary>
        /// Bcc, CC and SendTo each allow up to 1000 characters.
        /// </summary>
        [Display(Name = "Bcc", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(1000)]
        public string Bcc
        {
            get { return _Bcc; }
            set
            {
                _Bcc = value;
                NotifyPropertyChanged("Bcc");
            }
        }

        [Display(Name = "CC", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(1000)]
        public string CC
        {
            get { return _CC; }
            set
            {
                _CC = value;
                NotifyPropertyChanged("CC");
            }
        }

        [Display(Name = "SendTo", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(1000)]
        public string SendTo
        {
            get { return _SendTo; }
            set
            {
                _SendTo = value;
                NotifyPropertyChanged("SendTo");
            }
        }

        [Display(Name = "ReplyTo", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(100)]
        public string ReplyTo
        {
            get { return _ReplyTo; }
            set
            {
                _ReplyTo = value;
                NotifyPropertyChanged("ReplyTo");
            }
        }

        [Display(Name = "Comment", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(300)]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                _Comment = value;
                NotifyPropertyChanged("Comment");
            }
        }

        [Display(Name = "EmailSubject", ResourceType = typeof(DebtorEmailSetupClientText))]
        [StringLength(120)]
        public string Subject
        {
            get { return _Subject; }
            set
            {
                _Subject = value;
                NotifyPropertyChanged("Subject");
            }
        }

        [Display(Name = "Body", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string Body
        {
            get { return _Body; }
            set
            {
                _Body = value;
                NotifyPropertyChanged("Body");
            }
        }

        [Display(Name = "AddSenderToCC", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool AddSenderToCC
        {
            get { return _AddSenderToCC; }
            set
            {
                _AddSenderToCC = value;
                NotifyPropertyChanged("AddSenderToCC");
            }
        }

        [Display(Name = "AllowDifferentSender", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool AllowDifferentSender
        {
            get { return _AllowDifferentSender; }
            set
            {
                _AllowDifferentSender = value;
                NotifyPropertyChanged("AllowDifferentSender");
            }
        }

        [Display(Name = "RemoveSpecialSign", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool RemoveSpecialSign
        {
            get { return _RemoveSpecialSign; }
            set
            {
                _RemoveSpecialSign = value;
                NotifyPropertyChanged("RemoveSpecialSign");
            }
        }

        /// <summary>
        /// Without a ResourceType, the label is the literal "Unicode" and is not translated.
        /// </summary>
        [Display(Name = "Unicode")]
        public bool Unicode
        {
            get { return _Unicode; }
            set
            {
                _Unicode = value;
                NotifyPropertyChanged("Unicode");
            }
        }
        [Display(Name = "EmployeeAsSender", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool EmployeeAsSender
        {
            get { return _EmployeeAsSender; }
            set
            {
                _EmployeeAsSender = value;
                NotifyPropertyChanged("EmployeeAsSender");
            }
        }
        [Display(Name = "Html", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool Html
        {
            get { return _Html; }
            set
            {
                _Html = value;
                NotifyPropertyChanged("Html");
            }
        }
        [Display(Name = "MergePDF", ResourceType = typeof(DebtorEmailSetupClientText))]
        public bool MergePDF
        {
            get { return _MergePDF; }
            set
            {
                _MergePDF = value;
                NotifyPropertyChanged("MergePDF");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected here, unlike the public version in CompanySettingsClient, so only this class
        /// and subclasses can raise the event.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the object itself, so a binding path through CalculatedFields ends on this
        /// instance's own properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// JsonIgnore keeps Json.NET from serializing the company object. The getter looks it up
        /// through Global.CompanyRef with the current CompanyId on every read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
