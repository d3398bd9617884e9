/*
 * Client wrappers for stored company documents and folders, adding change notification and
 * localized captions. CompanyDocumentClient exposes the inherited document bytes and file type. It
 * converts its UseFor enum to and from text by position in the AppEnums.CompanyDoc list.
 * DocSuggestion is derived from the same UseFor value, so the DocumentUseFor setter also announces
 * it. CompanyFolderClient exposes the folder name as its key.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    #region CompanyDocumentClientText
    public class CompanyDocumentClientText
    {
        public static string DocumentUseFor { get { return Localization.lookup("CompanyDocumentUse"); } }
        public static string DocumentMimeType { get { return Localization.lookup("UserDocumentType"); } }
        public static string CompanyDocument { get { return Localization.lookup("UserDocFile"); } }
        public static string FolderName { get { return Localization.lookup("FolderName"); } }
    }
    #endregion

    public class CompanyDocumentClient : CompanyDocument, INotifyPropertyChanged
    {
        #region PropertyChanged
        [Display(Name = "CompanyDocument", ResourceType = typeof(CompanyDocumentClientText))]
        public byte[] DocumentData
        {
            get { return _Data; }
            set { _Data = value; NotifyPropertyChanged("DocumentData"); }
        }

        [Key]
        [Display(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentClientText))]
        public string DocumentUseFor
        {
            // The enum's integer value is used as a position in AppEnums.CompanyDoc, so the enum
            // order and the list order must line up.
            get { return AppEnums.CompanyDoc.ToString((int)this.UseFor); }
            set
            {
                // The reverse mapping takes the text's position in the list and casts that
                // position to CompanyDocumentUse.
                this.UseFor = (CompanyDocumentUse)AppEnums.CompanyDoc.IndexOf(value);
                NotifyPropertyChanged("DocumentUseFor");
                // DocSuggestion has no setter, so bindings learn that it changed only through this
                // extra notification.
                NotifyPropertyChanged("DocSuggestion");
            }
        }

        [Display(Name = "DocumentMimeType", ResourceType = typeof(CompanyDocumentClientText))]
        public FileextensionsTypes DocumentType
        {
            get { return _Fileextension; }
            set { _Fileextension = value; NotifyPropertyChanged("DocumentType"); }
        }

        public string DocSuggestion
        {
            get
            {
                // Guards positions past the end of the list. With 5 values, a UseFor of 5 or more
                // yields an empty string instead of a lookup.
                if (AppEnums.CompanyDoc.Values.Count() <= (int)UseFor)
                    return string.Empty;

                return AppEnums.CompanyDoc.ToString((int)UseFor);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    #region CompanyFolderClient
    [ClientTable(LabelKey = "CompanyDocuments")]
    public class CompanyFolderClient : CompanyFolder, INotifyPropertyChanged
    {
        #region PropertyChanged

        /// <summary>
        /// The folder name is the key, and the attribute limits it to 200 characters.
        /// </summary>
        [StringLength(200)]
        [Key]
        [Display(Name = "FolderName", ResourceType = typeof(CompanyDocumentClientText))]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged("Name"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        /// <summary>
        /// Returns this same instance, so anything that reads CalculatedFields sees the folder's
        /// own properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
    }
    #endregion
}
