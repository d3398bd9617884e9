/*
 * Client-side editable rows for eDelivery: one maps a debtor account to a mapping group, the other
 * describes a tag type with a document version and type. Setters write the backing field and then
 * raise PropertyChanged so bound views refresh. Related names and referenced rows are looked up on
 * each read instead of being stored.
 */
using System;
using Torlatec;
using Torlatec.Common;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common.Enums;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
  
  /// <summary>
  /// Key is the pair of debtor account and mapping group.
  /// </summary>
  [ClientTable(LabelKey = "eDeliveryMappingMember")]
  public class eDeliveryMappingMemberClient : eDeliveryMappingMember, INotifyPropertyChanged
  {

    [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.Debtor)), Display(Name = "DAccount", ResourceType = typeof(DCOrderText)), Key]
    public new string Account
    {
      get { return _Account; }
      // AccountName is derived from _Account, so changing the account also signals AccountName.
      set { _Account = value; NotifyPropertyChanged("Account"); NotifyPropertyChanged("AccountName"); }
    }

    [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.eDeliveryMappingGroup)), Display(Name = "Group", ResourceType = typeof(DCGroupText)), Key]
    public new string Group
    {
      get { return _Group; }
      set { _Group = value; NotifyPropertyChanged("Group"); }
    }

    [NoSQL]
    [Display(Name = "AccountName", ResourceType = typeof(DCOrderText))] 
    public string AccountName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.Debtor), _Account); } }

    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Resolved from the group key on every read and left out of JSON output, like Debtor below.
    /// </summary>
    [JsonIgnore, Reporting]
    public eDeliveryMappingGroupClient eDeliveryMappingGroup { get { return ClientHelper.GetRefClient<eDeliveryMappingGroupClient>(CompanyId, typeof(eDeliveryMappingGroupClient), _Group); } }

    [JsonIgnore, Reporting]
    public DebtorClient Debtor { get { return ClientHelper.GetRefClient<DebtorClient>(CompanyId, typeof(DebtorClient), _Account); } }
        
    /// <summary>
    /// Returns the row itself as its calculated-fields object.
    /// </summary>
    public object CalculatedFields => this;
  }

  [ClientTable(LabelKey = "eDeliveryTagType")]
  public class eDeliveryTagTypeClient : eDeliveryTagType, INotifyPropertyChanged
  {

    [Display(Name = "Name", ResourceType = typeof(GLTableText))]
    public new string Name
    {
        get { return _Name; }
        set { _Name = value; NotifyPropertyChanged("Name"); }
    }

    /// <summary>
    /// Exposes the stored enum as its AppEnums text; the setter maps text back through IndexOf.
    /// </summary>
    [AppEnum(EnumName = "eDeliveryDocumentVersion"), Display(Name = "Version", ResourceType = typeof(eDeliveryMappingText))]
    public string DocVersion
    {
      get { return AppEnums.eDeliveryDocumentVersion.ToString((int)_DocVersion); }
      set
      {
        // A null value is ignored, leaving the version unchanged and raising no notification;
        // DocType does the same.
        if (value == null)
          return;
        _DocVersion = (eDeliveryDocumentVersion)AppEnums.eDeliveryDocumentVersion.IndexOf(value);
        NotifyPropertyChanged("DocVersion");
      }
    }

    [AppEnum(EnumName = "eDeliveryDocumentType"), Display(Name = "DocumentUseFor", ResourceType = typeof(CompanyDocumentLayoutText))]
    public string DocType
    {
      get { return AppEnums.eDeliveryDocumentType.ToString((int)_DocType); }
      set
      {
        if (value == null)
          return;
        _DocType = (eDeliveryDocumentType)AppEnums.eDeliveryDocumentType.IndexOf(value);
        NotifyPropertyChanged("DocType");
      }
    }



    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    public object CalculatedFields => this;

  }
}
