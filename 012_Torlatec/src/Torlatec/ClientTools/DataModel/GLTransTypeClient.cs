/*
 * Makes a transaction-type record editable and bindable. Its account and offset account each pair
 * a key with an account type chosen from the GLAccountType names. Setters store into the inherited
 * fields and raise PropertyChanged only on actual changes. Changing a type clears its account
 * through the account setter, so a key from the previous type is dropped and the name
 * notifications still fire. Names are resolved on each read by GLDailyJournalLineClient.getName,
 * which receives both the key and its type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey="TransTypes")]
    public class GLTransTypeClient : GLTransType, INotifyPropertyChanged
    {
        [StringLength(40), Display(Name = "TransType", ResourceType = typeof(GLDailyJournalText)), Key, Required]
        public string TransType
        {
           get { return _TransType; }
           set { _TransType = value; NotifyPropertyChanged("TransType"); }
        }

        [StringLength(10), Display(Name = "LookupId", ResourceType = typeof(GLDailyJournalText))]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; NotifyPropertyChanged("Code"); }
        }

        [AppEnum(EnumName = "GLAccountType"), Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText))]
        public string AccountType
        {
            // Shows the stored enum as its GLAccountType name, passing the enum value as an int
            // index.
            get { return AppEnums.GLAccountType.ToString((int)_AccountType); }
            set 
            {
                // A null assignment leaves the type unchanged. Otherwise the text is turned back
                // into the enum by its position in the GLAccountType name list.
                if (value == null) return;
                var nv = (GLJournalAccountType)AppEnums.GLAccountType.IndexOf(value);
                if (nv != _AccountType)
                {
                    _AccountType = nv;
                    NotifyPropertyChanged("AccountType");
                    // Goes through the Account setter rather than the field, so Account and
                    // AccountName notifications fire. Reassigning the same type skips this block
                    // and keeps the current account.
                    Account = null;
                }
            }
        }

        /// <summary>
        /// No fixed foreign-key table and no validation, because the account may belong to
        /// whichever table the account type selects; AccountName passes that type when resolving
        /// the name.
        /// </summary>
        [ForeignKey(ForeignKeyTable=null, IsValidate = false), Display(Name = "Account", ResourceType = typeof(GLDailyJournalText))]
        public string Account
        {
            get { return _Account; }
            set 
            {
                // Empty or whitespace input is stored as null, so "" and "  " both clear the
                // account. They also count as unchanged when the key is already null, so no
                // notification is raised.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;
                if (value != _Account)
                {
                    _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); 
                }
            }
        }

        [AppEnum(EnumName = "GLAccountType"), Display(Name = "PostOffsetAccountType", ResourceType = typeof(GLDailyJournalText))]
        public string OffsetAccountType
        {
            get { return AppEnums.GLAccountType.ToString((int)_OffsetAccountType); }
            set 
            {
                if (value == null) return;
                var nv = (GLJournalAccountType)AppEnums.GLAccountType.IndexOf(value);
                if (nv != _OffsetAccountType)
                {
                    _OffsetAccountType = nv;
                    NotifyPropertyChanged("OffsetAccountType");
                    // Mirrors the AccountType setter: a real type change clears the offset account
                    // through its setter so both offset notifications fire.
                    OffsetAccount = null;
                }
            }
        }

        [ForeignKey(ForeignKeyTable = null, IsValidate = false), Display(Name = "OffsetAccount", ResourceType = typeof(GLDailyJournalText))]
        public string OffsetAccount
        {
            get { return _OffsetAccount; }
            set 
            { 
                // Normalizes blank input to null in the same way as Account, so clearing twice
                // raises notifications only once.
                if (string.IsNullOrWhiteSpace(value))
                    value = null;
                if (value != _OffsetAccount)
                {
                    _OffsetAccount = value; 
                    NotifyPropertyChanged("OffsetAccount"); 
                    NotifyPropertyChanged("OffsetAccountName"); 
                }
            }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string AccountName
        {
            // The type is cast to byte for getName, and the lookup runs again on every read.
            get { return GLDailyJournalLineClient.getName(_Account, (byte)_AccountType, CompanyId); }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public string OffsetAccountName
        {
            get { return GLDailyJournalLineClient.getName(_OffsetAccount, (byte)_OffsetAccountType, CompanyId); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [Newtonsoft.Json.JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
