/*
 * Presents one till's configuration as typed properties over the user-defined fields of a keyed
 * table row. Each setter stores the value in its field and then raises a change notification under
 * the property's own name, so bound views pick up edits. ToDictionary gathers all user fields of
 * one declared type into a dictionary keyed by field name.
 */
using Torlatec.DataModel;
using static Torlatec.Script.parser;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Xpress.Models;

/// <summary>
/// One till's settings stored as user-defined fields on a Torlatec table row. Fields 0 to 9 are
/// read by position and the rest by field name, so the table's field order and names must match
/// these accessors.
/// </summary>
public class XpressPOS : TableDataWithKey
{
    /// <summary>
    /// Overrides the identifier the base table type declares for this set of user-defined fields.
    /// </summary>
    public override int UserDefinedId => 812948617;

    [Display(Name = "Kenni posa")]
    public string TerminalId
    {
        get => GetUserFieldString(0);
        // The value is stored before the notification fires, so a handler that reads TerminalId
        // back sees the new value rather than the old one.
        set { SetUserFieldString(0, value); NotifyPropertyChanged("TerminalId"); }
    }

    [Display(Name = "Tegund posa")]
    public string TerminalType
    {
        get => GetUserFieldString(1);
        set { SetUserFieldString(1, value); NotifyPropertyChanged("TerminalType"); }
    }

    [Display(Name = "Taxfree talnaröð")]
    public long TaxFreeCounter
    {
        // Fields 2, 3, 4, 8 are read and written as 64-bit integers, so the field at each of those
        // positions must hold that type.
        get => GetUserFieldInt64(2);
        set { SetUserFieldInt64(2, value); NotifyPropertyChanged("TaxFreeCounter"); }
    }

    [Display(Name = "Númer búðar")]
    public long StoreNo
    {
        get => GetUserFieldInt64(3);
        set { SetUserFieldInt64(3, value); NotifyPropertyChanged("StoreNo"); }
    }

    [Display(Name = "Númer kassa")]
    public long PosNo
    {
        get => GetUserFieldInt64(4);
        set { SetUserFieldInt64(4, value); NotifyPropertyChanged("PosNo"); }
    }

    [Display(Name = "Valitor Address")]
    public string ValitorAddress
    {
        get => GetUserFieldString(5);
        set { SetUserFieldString(5, value); NotifyPropertyChanged("ValitorAddress"); }
    }

    [Display(Name = "Valitor Auth Code")]
    public string ValitorAuth
    {
        get => GetUserFieldString(6);
        set { SetUserFieldString(6, value); NotifyPropertyChanged("ValitorAuth"); }
    }

    [Display(Name = "Sleppa kvittun")]
    public bool DisablePrinting
    {
        // Field 7 is read as a boolean; the same type rule applies as for the integer fields.
        get => GetUserFieldBoolean(7);
        set { SetUserFieldBoolean(7, value); NotifyPropertyChanged("DisablePrinting"); }
    }

    [Display(Name = "LogLevel")]
    public long LogLevel
    {
        get => GetUserFieldInt64(8);
        set { SetUserFieldInt64(8, value); NotifyPropertyChanged("LogLevel"); }
    }

    [Display(Name = "LogFilename")]
    public string LogFilename
    {
        get => GetUserFieldString(9);
        set { SetUserFieldString(9, value); NotifyPropertyChanged("LogFilename"); }
    }

    [Display(Name = "Port númer - Planet")]
    public string PortNum
    {
        // From here the field name is passed as a string and must equal the table's field name
        // exactly; it is also reused as the notification name, so renaming the property alone
        // leaves both strings stale.
        get => GetUserFieldString("PortNum");
        set { SetUserFieldString("PortNum", value); NotifyPropertyChanged("PortNum"); }
    }

    [Display(Name = "Location númer - Planet")]
    public string RequesterLocationId
    {
        get => GetUserFieldString("RequesterLocationId");
        set { SetUserFieldString("RequesterLocationId", value); NotifyPropertyChanged("RequesterLocationId"); }
    }

    [Display(Name = "Planet IP Address")]
    public string PlanetAddress
    {
        get => GetUserFieldString("PlanetAddress");
        set { SetUserFieldString("PlanetAddress", value); NotifyPropertyChanged("PlanetAddress"); }
    }

    [Display(Name = "Planet Terminal Id")]
    public string PlanetTid
    {
        get => GetUserFieldString("PlanetTid");
        set { SetUserFieldString("PlanetTid", value); NotifyPropertyChanged("PlanetTid"); }
    }

    [Display(Name = "Curio Verk")]
    public bool CurioProjects
    {
        get => GetUserFieldBoolean("CurioProjects");
        set { SetUserFieldBoolean("CurioProjects", value); NotifyPropertyChanged("CurioProjects"); }
    }

    [Display(Name = "Curio Verkheiti")]
    public string CurioProjectName
    {
        get => GetUserFieldString("CurioProjectName");
        set { SetUserFieldString("CurioProjectName", value); NotifyPropertyChanged("CurioProjectName"); }
    }

    [Display(Name = "Verifone Android IP")]
    public string VAIP
    {
        get => GetUserFieldString("VAIP");
        set { SetUserFieldString("VAIP", value); NotifyPropertyChanged("VAIP"); }
    }

    [Display(Name = "UserId")]
    public string VAUserId
    {
        get => GetUserFieldString("VAUserId");
        set { SetUserFieldString("VAUserId", value); NotifyPropertyChanged("VAUserId"); }
    }

    [Display(Name = "Password")]
    public string VAPassword
    {
        get => GetUserFieldString("VAPassword");
        set { SetUserFieldString("VAPassword", value); NotifyPropertyChanged("VAPassword"); }
    }

    [Display(Name = "Shift Number")]
    public string VAShiftNumber
    {
        get => GetUserFieldString("VAShiftNumber");
        set { SetUserFieldString("VAShiftNumber", value); NotifyPropertyChanged("VAShiftNumber"); }
    }

    [Display(Name = "Merchant Id")]
    public string VAMerchantId
    {
        get => GetUserFieldString("VAMerchantId");
        set { SetUserFieldString("VAMerchantId", value); NotifyPropertyChanged("VAMerchantId"); }
    }

    [Display(Name = "Operator Locale")]
    public string VAOperatorLocale
    {
        get => GetUserFieldString("VAOperatorLocale");
        set { SetUserFieldString("VAOperatorLocale", value); NotifyPropertyChanged("VAOperatorLocale"); }
    }

    /// <summary>
    /// Returns only fields whose declared PropertyType is exactly T, so asking for object skips
    /// string and long fields. For each match the current value is cast to T, or default(T) is used
    /// when the value is not a T: a string field holding null gives null, and a long field holding
    /// a non-long gives 0.
    /// </summary>
    public Dictionary<string, T> ToDictionary<T>()
    {
        IEnumerable<UserDefinedField> userFields = UserFields;
        var dic = new Dictionary<string,T>();
        foreach (UserDefinedField buField in userFields)
        {
            if (buField.PropertyType == typeof(T))
            {
                // Add throws if two user fields share a PropName. The value is fetched twice, once
                // for the type test and once for the cast.
                dic.Add(buField.PropName, GetUserField(buField.PropName) is T ? (T)GetUserField(buField.PropName) : default(T));
            }
        }
        // When no field has declared type T, the dictionary comes back empty rather than null.
        return dic;
    }
}
