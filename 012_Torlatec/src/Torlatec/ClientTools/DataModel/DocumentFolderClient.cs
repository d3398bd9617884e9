/*
 * Folder record with a notifying Name key, plus a helper listing the fixed view bins followed by
 * the company's own folder names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor;
using System.ComponentModel.Design;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Folders")]
    public class DocumentFolderClient : DocumentFolder
    {
        /// <summary>
        /// Required key, at most 40 characters, and the only field this wrapper exposes.
        /// </summary>
        [DisplayAttribute(Name = "Name", ResourceType = typeof(DCOrderGroupText))]
        [StringLengthAttribute(40)]
        [Key]
        [Required]
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }


        /// <summary>
        /// Puts the built-in ViewBin values first, then each user folder's KeyStr in cache order. A
        /// null cache gives only the built-in values; e.g. 3 built-in values and 2 folders give a
        /// list of 5.
        /// </summary>
        public static List<string> GetFolders(SQLCache FolderCache)
        {
            var users = FolderCache?.GetNotNullArray;
            var count = users != null ? users.Length : 0;
            var folders = new List<string>(AppEnums.ViewBin.Count + 1 + count);
            folders.AddRange(AppEnums.ViewBin.Values);
            for (var i = 0; i < count; i++)
                folders.Add(users[i].KeyStr);
            return folders;
        }
    }
}
