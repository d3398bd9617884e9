/*
 * Writes the PaymentMeans element of an OIOUBL document for several payment methods. The abstract
 * base fixes the shared part: ID, means code and optional due date. It then calls the subclass
 * hook to add the method-specific elements. The subclasses cover bank account (BBAN), direct
 * debit, FIK/payment ID, and IBAN with a separate Peppol mode. Each subclass supplies its code
 * through PaymentMeansCode.
 */
using System;
using System.Security;
using System.Xml;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public abstract class PaymentMeans
    {
        protected const string PAYMENT_MEANS = "PaymentMeans";
        protected const string PAYMENT_MEANS_CODE = "PaymentMeansCode";
        protected const string PAYMENT_DUE_DATE = "PaymentDueDate";
        protected const string PAYMENT_CHANNEL_CODE = "PaymentChannelCode";
        protected const string PAYMENT_LIST_CODE_VALUE = "urn:oioubl:codelist:paymentchannelcode-1.1";
        protected const string PAYEE_FINANCIAL_ACCOUNT = "PayeeFinancialAccount";
        protected const string PAYMENT_NOTE = "PaymentNote";
        protected const string FINANCIAL_INSTITUTION_BRANCH = "FinancialInstitutionBranch";
        protected const string FINANCIAL_INSTITUTION = "FinancialInstitution";
        protected const string FINANCIAL_ACCOUNTTYPECODE = "AccountTypeCode";


        /// <summary>
        /// Value of the PaymentMeansCode element; each subclass returns a fixed code, and
        /// PaymentMeansFIK chooses one of two by its option.
        /// </summary>
        protected abstract string PaymentMeansCode { get; }

        /// <summary>
        /// Hook called after the common elements exist, so whatever it appends lands after them
        /// inside paymentMeans.
        /// </summary>
        protected abstract void OnAppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement paymentMeans, string id, DateTime dueDate);

        /// <summary>
        /// Template method: it creates the element, writes the ID and code, adds the due date if
        /// there is one, and then calls OnAppendPaymentMeans.
        /// </summary>
        internal virtual void AppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement root, string id, DateTime dueDate)
        {

            XmlElement paymentMeans = baseDoc.AppendCacElement(doc, root, PAYMENT_MEANS);

            baseDoc.AppendCbcElement(doc, paymentMeans, "ID", id);

            baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_MEANS_CODE, PaymentMeansCode);

            // DateTime.MinValue stands for no due date and leaves PaymentDueDate out.
            if (dueDate != DateTime.MinValue) baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_DUE_DATE, dueDate);


            OnAppendPaymentMeans(baseDoc, doc, paymentMeans, id, dueDate);

        }
    }

    /// <summary>
    /// Danish-style bank account payment: the channel code, then PayeeFinancialAccount with the
    /// account number and a branch holding regnum.
    /// </summary>
    internal class PaymentMeansBBAN : PaymentMeans
    {
        private const string PAYMENT_MEANS_CODE_VALUE = "42";
        private const string DKBANK = "DK:BANK";
        private const string ISBANK = "IS:BANK";
        private string bban;
        private string note;
        private string regnum;
        private string name;
        private string accType;

        public PaymentMeansBBAN(string bban, string note, string regnum, string name, string accType)
        {
            this.bban = bban;
            this.note = note;
            this.regnum = regnum;
            this.name = name;
            this.accType = accType;
        }

        protected override string PaymentMeansCode => PAYMENT_MEANS_CODE_VALUE;

        protected override void OnAppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement paymentMeans, string id, DateTime dueDate)
        {
            // An empty accType selects DK:BANK with listAgencyID and listID attributes. A
            // non-empty accType selects IS:BANK without attributes and also writes AccountTypeCode
            // below.
            if (String.IsNullOrEmpty(accType))
            {
                //	<cbc:PaymentChannelCode listAgencyID="320" listID="urn:oioubl:codelist:paymentchannelcode-1.1">DK:BANK</cbc:PaymentChannelCode>
                XmlElement paymentChannelCode = baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_CHANNEL_CODE, DKBANK);
                paymentChannelCode.SetAttribute("listAgencyID", "320");
                paymentChannelCode.SetAttribute("listID", PAYMENT_LIST_CODE_VALUE);
            } /* AccTypeCode is used for IS:BANK */
            else
                baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_CHANNEL_CODE, ISBANK);

            // The account element is always written; its ID is bban even when that is null.
            XmlElement payeeFinancialAccount = baseDoc.AppendCacElement(doc, paymentMeans, PAYEE_FINANCIAL_ACCOUNT);

            baseDoc.AppendCbcElement(doc, payeeFinancialAccount, "ID", bban);

            if (!String.IsNullOrEmpty(accType))
            {
                baseDoc.AppendCbcElement(doc, payeeFinancialAccount, FINANCIAL_ACCOUNTTYPECODE, accType);
            }

            // The branch element always follows the account ID and any type code, and carries
            // regnum as its ID.
            XmlElement financialInstitutionBranch = baseDoc.AppendCacElement(doc, payeeFinancialAccount, FINANCIAL_INSTITUTION_BRANCH);
            baseDoc.AppendCbcElement(doc, financialInstitutionBranch, "ID", regnum);
        }
    }

    /// <summary>
    /// Direct debit payment: after the common elements it adds only an InstructionID.
    /// </summary>
    internal class PaymentMeansDirectDebit : PaymentMeans
    {
        private const string INSTRUCTION_ID = "InstructionID";
        private const string PAYMENT_MEANS_CODE_VALUE = "49";
        private string instructionId;

        public PaymentMeansDirectDebit(string instructionId)
        {
            this.instructionId = instructionId;
        }

        protected override string PaymentMeansCode => PAYMENT_MEANS_CODE_VALUE;

        protected override void OnAppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement paymentMeans, string id, DateTime dueDate)
        {
            baseDoc.AppendCbcElement(doc, paymentMeans, INSTRUCTION_ID, instructionId);
        }
    }

    /// <summary>
    /// Payment by payment ID. paymentCodeOption picks both the means code and the payment ID, and
    /// the payment ID decides whether an InstructionID is written and which account element
    /// follows.
    /// </summary>
    public class PaymentMeansFIK : PaymentMeans
    {

        private const string INSTRUCTION_ID = "InstructionID";
        private const string INSTRUCTION_NOTE = "InstructionNote";
        private const string PAYMENT_MEANS_CODE_VALUE_93 = "93";
		private const string PAYMENT_MEANS_CODE_VALUE_50 = "50";
		private const string PAYMENT_ID = "PaymentID";
        private const string ID = "ID";

		private const string PAYMENT_ID_VALUE_71 = "71";
		private const string PAYMENT_ID_VALUE_73 = "73";
		private const string PAYMENT_ID_VALUE_75 = "75";
        private const string PAYMENT_ID_VALUE_04 = "04";
		private const string PAYMENT_SCHEME_ID = "urn:oioubl:id:paymentid-1.1";
        private const string CREDIT_ACCOUNT = "CreditAccount";
        /// <summary>
        /// Same value as the base constant; it hides that constant inside this class.
        /// </summary>
        private new const string PAYEE_FINANCIAL_ACCOUNT = "PayeeFinancialAccount";
        private const string ACCOUNT_ID = "AccountID";

        private string instructionId;
        private string accountId;
        private int paymentCodeOption;

        public PaymentMeansFIK(string instructionId, string accountId, int paymentCodeOption)
        {
            this.instructionId = instructionId;
            this.accountId = accountId;
            this.paymentCodeOption = paymentCodeOption;
        }

        /// <summary>
        /// Option 3 gives code 50 and any other option gives 93.
        /// </summary>
        protected override string PaymentMeansCode
        {
            get
            {
                if (paymentCodeOption == 3)
                {
                    return PAYMENT_MEANS_CODE_VALUE_50;
                }
                return PAYMENT_MEANS_CODE_VALUE_93;
            }
        }

        protected override void OnAppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement paymentMeans, string id, DateTime dueDate)
        {
            String paymentId;
            // Options 0 to 3 map to fixed payment IDs. Any other value gives an empty string, so
            // PaymentID is written empty and an InstructionID is not written. Example: option 7
            // writes means code 93, an empty PaymentID and a CreditAccount.
            switch (paymentCodeOption)
            {
                case 0: paymentId = PAYMENT_ID_VALUE_71; break;
                case 1: paymentId = PAYMENT_ID_VALUE_73; break;
                case 2: paymentId = PAYMENT_ID_VALUE_75; break;
                case 3: paymentId = PAYMENT_ID_VALUE_04; break;
                default: paymentId = String.Empty; break;
            }

            // InstructionID is written for options 0, 2 and 3 only; option 1 has none.
            if (paymentId == PAYMENT_ID_VALUE_71 || paymentId == PAYMENT_ID_VALUE_75 || paymentId == PAYMENT_ID_VALUE_04)
            {
                baseDoc.AppendCbcElement(doc, paymentMeans, INSTRUCTION_ID, instructionId);
            }

            // The PaymentID always carries the same schemeAgencyID and schemeID attributes,
            // whatever the option.
            XmlElement paymentMeansID = baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_ID, paymentId);
            paymentMeansID.SetAttribute("schemeAgencyID", "320");
            paymentMeansID.SetAttribute("schemeID", PAYMENT_SCHEME_ID);

            // Option 3 puts the account under PayeeFinancialAccount/ID; every other option uses
            // CreditAccount/AccountID. Example: option 1 writes PaymentID "73", no InstructionID,
            // and CreditAccount/AccountID.
            if (paymentId == PAYMENT_ID_VALUE_04)
            {
                XmlElement payeeFinancialAccount = baseDoc.AppendCacElement(doc, paymentMeans, PAYEE_FINANCIAL_ACCOUNT);
                baseDoc.AppendCbcElement(doc, payeeFinancialAccount, ID, accountId);
            }
            else
            {
                XmlElement creditAccount = baseDoc.AppendCacElement(doc, paymentMeans, CREDIT_ACCOUNT);
                baseDoc.AppendCbcElement(doc, creditAccount, ACCOUNT_ID, accountId);
            }
        }
    }


    /// <summary>
    /// IBAN transfer in two modes chosen by constructor. The four-argument constructor writes
    /// channel IBAN and, when swift is set, a FinancialInstitution. The Peppol constructor writes
    /// channel ZZZ, an optional InstructionID and branch details instead.
    /// </summary>
    internal class PaymentMeansIBAN : PaymentMeans
	{
        private const string INSTRUCTIONID = "InstructionID";
        private const string ADDRESS = "Address";
        private const string PAYMENT_MEANS_CODE_VALUE = "31";
        private const string IBAN = "IBAN";
        private const string ZZZ = "ZZZ";
        private string iban;
        private string note;
        private string swift;
        private string name;
        private bool isPeppol;
        private string peppolOcrKidNo;
        private int peppolPaymentCodeID;
        private string peppolBankName;

        public PaymentMeansIBAN(string iban, string note, string swift, string name)
        {
            this.iban = iban;
            this.note = note;
            this.swift = swift;
            this.name = name;
        }
        /// <summary>
        /// In this mode swift, note and name stay null, so no FinancialInstitution is written.
        /// paymentID is stored in the same field as an IBAN and written as the account ID.
        /// </summary>
        public PaymentMeansIBAN(bool peppol, string paymentID, int peppolPaymentCodeID, string OCRKID, string name)
        {
            isPeppol = peppol;
            this.iban = paymentID;
            this.peppolPaymentCodeID = peppolPaymentCodeID;
            this.peppolOcrKidNo = OCRKID;
            this.peppolBankName = name;
        }

        protected override string PaymentMeansCode => PAYMENT_MEANS_CODE_VALUE;

        protected override void OnAppendPaymentMeans(BaseDocument baseDoc, XmlDocument doc, XmlElement paymentMeans, string id, DateTime dueDate)
        {
            // Both modes write the same listAgencyID and listID; only the channel code text
            // differs.
            XmlElement paymentChannelCode = baseDoc.AppendCbcElement(doc, paymentMeans, PAYMENT_CHANNEL_CODE, isPeppol ? ZZZ : IBAN);
            paymentChannelCode.SetAttribute("listAgencyID", "320");
            paymentChannelCode.SetAttribute("listID", PAYMENT_LIST_CODE_VALUE);
            // Set only through the Peppol constructor; null leaves InstructionID out.
            if (peppolOcrKidNo != null)
                baseDoc.AppendCbcElement(doc, paymentMeans, INSTRUCTIONID, peppolOcrKidNo);


            XmlElement payeeFinancialAccount = baseDoc.AppendCacElement(doc, paymentMeans, PAYEE_FINANCIAL_ACCOUNT);

            baseDoc.AppendCbcElement(doc, payeeFinancialAccount, "ID", iban);
            // The branch element is always created, and it stays empty in non-Peppol mode when no
            // swift is given.
            XmlElement financialInstitutionBranch = baseDoc.AppendCacElement(doc, payeeFinancialAccount, FINANCIAL_INSTITUTION_BRANCH);

            if (isPeppol)
            {
                // The integer code is written as its decimal text as the branch ID.
                baseDoc.AppendCbcElement(doc, financialInstitutionBranch, "ID", peppolPaymentCodeID.ToString());
                baseDoc.AppendCbcElement(doc, financialInstitutionBranch, "Name", peppolBankName);
                // Adds an Address child under the branch, passing an empty string.
                baseDoc.AppendCacElement(doc, financialInstitutionBranch, ADDRESS, "");
            }

            // The institution goes inside the branch, and Name is added only when name is
            // non-empty.
            if (swift != null)
            {
                XmlElement financialInstitution = baseDoc.AppendCacElement(doc, financialInstitutionBranch, FINANCIAL_INSTITUTION);
                baseDoc.AppendCbcElement(doc, financialInstitution, "ID", swift);
                if (!String.IsNullOrEmpty(name))
                {
                    baseDoc.AppendCbcElement(doc, financialInstitution, "Name", name);
                }
            }
        }
    }
}
