using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.ComponentModel;
using Torlatec.Common.Utility;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.ClientTools.Controls
{
#if !SILVERLIGHT
    public class FilterPropertiesText
    {
        public static string PropertyName { get { return Torlatec.ClientTools.Localization.lookup("PropertyName"); } }
        public static string UserInput { get { return Torlatec.ClientTools.Localization.lookup("FilterValues"); } }
        public static string Ascending { get { return Torlatec.ClientTools.Localization.lookup("Ascending"); } }
    }
    public class FilterProperties : TorlatecStreamableEntity, INotifyPropertyChanged
    {
        string propertyName;
        public Type ParameterType;
        [Display(Name = "PropertyName", ResourceType = typeof(FilterPropertiesText))]
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; NotifyPropertyChanged("PropertyName"); }
        }

        [Display(Name = "UserInput", ResourceType = typeof(FilterPropertiesText))]
        public string UserInput { get; set; }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        List<string> suggestions;
        public List<string> Suggestions
        {
            get { return suggestions; }
            set { suggestions = value; NotifyPropertyChanged("Suggestions"); }
        }

        string suggestion;
        public string Suggestion
        {
            get { return suggestion; }
            set { suggestion = value; UserInput = value; NotifyPropertyChanged("UserInput"); NotifyPropertyChanged("Suggestion"); }
        }

        bool isReadOnly;

        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; NotifyPropertyChanged("IsReadOnly"); }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            PropertyName = r.readString();
            UserInput = r.readString();
            var typename = r.readString();
            if (typename != null)
                ParameterType = Type.GetType(typename);
            else
                ParameterType = null;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(PropertyName);
            w.write(UserInput);
            w.write(ParameterType?.FullName);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 5211;
        }
    }

    public class DisplayProperties
    {
        public string DisplayName { get; set; }
        public string PropertyName { get; set; }
        public Type PropertyType;
        public Type ForeignKey;
        public string EnumName;
    }
    public class SortingProperties : TorlatecStreamableEntity
    {

        public SortingProperties()
        {

        }
        public SortingProperties(string propName)
        {
            PropertyName = propName;
            Ascending = true;
        }

        public PropertyInfo propInfo;

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        public int ClassId()
        {
            return 152;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
            {
                VersionException.Exit(this, SavedWithVersion);
            }
            PropertyName = r.readString();
            Ascending = r.readBoolean();
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Torlatec.DataModel.Streaming.writeString(PropertyName, w);
            w.write(Ascending);
        }
        [Display(Name = "PropertyName", ResourceType = typeof(FilterPropertiesText))]
        public string PropertyName { get; set; }

        [Display(Name = "Ascending", ResourceType = typeof(FilterPropertiesText))]
        public bool Ascending { get; set; }
    }

    public class Filter
    {
        public string name; // property name
        public string value;
        public Type parameterType;
    }

    public class FilterSorter : IComparer
    {
        public System.Collections.Generic.IEnumerable<SortingProperties> sortingProperties;
        public FilterSorter(System.Collections.Generic.IEnumerable<SortingProperties> sortingProperties)
        {
            this.sortingProperties = sortingProperties;
        }

        public int Compare(object x, object y)
        {
            foreach (var sort in sortingProperties)
            {
                if (sort.propInfo != null)
                {
                    var valy = sort.propInfo.GetValue(y, null);
                    IComparable valx = (IComparable)sort.propInfo.GetValue(x, null);
                    if (valx != null)
                    {
                        var result = valy != null ? valx.CompareTo(valy) : 1;
                        if (result == 0)
                            continue;
                        return sort.Ascending ? result : -result;
                    }
                    else if (valy != null)
                        return sort.Ascending ? -1 : 1;
                }
            }
            return 0;
        }
    }

    public class FilterSortHelper
    {
        public List<FilterProperties> FilterProperties;
        public List<DisplayProperties> DisplayProperties;
        public List<SortingProperties> SortingProperties;
        public Type TableType;
        private Filter[] DefaultFilters;
        private SortingProperties[] DefaultSort;
        ZenmeTor.System.CrudAPI API;
        private Torlatec.DataModel.TableField[] UserFields;
        public FilterSortHelper(Type tableType, Filter[] defaultFilters, SortingProperties[] defaultSorting, ZenmeTor.System.CrudAPI Api = null, Torlatec.DataModel.TableField[] userfields = null)
        {
            TableType = tableType;
            DefaultFilters = defaultFilters;
            DefaultSort = defaultSorting;
            API = Api;
            UserFields = userfields;
            DisplayProperties = this.GetDisplayProperties(false);
        }

        public FilterSorter GetPropSort()
        {
            if (SortingProperties != null && SortingProperties.Any())
            {
                foreach (var prop in SortingProperties)
                {
                    prop.propInfo = TableType.GetProperty(prop.PropertyName);
                }
                return new FilterSorter(SortingProperties);
            }
            else if (DefaultSort != null)
            {
                foreach (var prop in DefaultSort)
                {
                    prop.propInfo = TableType.GetProperty(prop.PropertyName);
                }

                return new FilterSorter(DefaultSort.ToList());
            }
            return null;
        }

        public List<PropValuePair> GetPropValuePair(out List<string> errorMessages)
        {
            if (FilterProperties == null)
                FilterProperties = GetFilterProperties(true);

            List<string> errorlst = null;
            var propValuelst = new List<PropValuePair>(FilterProperties.Count);
            foreach (var fp in FilterProperties)
            {
                if (String.IsNullOrWhiteSpace(fp.UserInput))
                    continue;
                try
                {
                    PropValuePair propValue;
                    if (fp.ParameterType == null)
                    {
                        var pp = DisplayProperties.Where(pn => (pn.PropertyName == fp.PropertyName)).FirstOrDefault();
                        if (pp == null)
                            continue;
                        var pInfo = TableType.GetProperty(pp.PropertyName);
                        if (pInfo == null)
                        {
                            propValue = PropValuePair.GenereteWhereElements(pp.PropertyName, pp.PropertyType, fp.UserInput);
                            fp.ParameterType = pp.PropertyType;
                        }
                        else
                        {
                            propValue = PropValuePair.GenereteWhereElements(pInfo, fp.UserInput);
                            fp.ParameterType = pInfo.PropertyType;
                        }
                        if (propValue != null)
                        {
                            if (pp.EnumName != null)
                            {
                                string errorstr = ConvertEnumToAppEnum(propValue, pp.EnumName, pp.DisplayName);
                                if (errorstr != null)
                                {
                                    if (errorlst == null)
                                        errorlst = new List<string>();
                                    errorlst.Add(errorstr);
                                    continue;
                                }
                            }
                            propValuelst.Add(propValue);
                        }
                    }
                    else
                    {
                        propValue = PropValuePair.GenereteWhereElements(fp.PropertyName, fp.ParameterType, fp.UserInput);
                        if (propValue != null)
                            propValuelst.Add(propValue);
                    }
                }
                catch (Exception ex)
                {
                    API?.ReportException(ex, "Convert filter");
                }
            }
            errorMessages = errorlst;
            return propValuelst;
        }

        public Filter[] GetFilters()
        {
            if (FilterProperties == null)
                FilterProperties = GetFilterProperties(true);
            int index = 0;
            var filterList = new Filter[FilterProperties.Count];
            foreach (var prop in FilterProperties)
            {
                filterList[index++] = new Filter { name = prop.PropertyName, value = prop.UserInput };
            }
            return filterList;
        }

#if !SILVERLIGHT
        string ConvertEnumToAppEnum(PropValuePair propValue, string enumName, string displayName)
        {
            var enumType = (AppEnums)typeof(AppEnums).GetField(enumName).GetValue(null);
            foreach (var valuenode in propValue.OrList)
            {
                if (valuenode.Value != null)
                {
                    int idx = enumType.TryIndexOf(valuenode.Value);
                    if (idx < 0)
                        return String.Format(Localization.lookup("IllegalValueProperty"), valuenode.Value, displayName);
                    valuenode.Value = idx.ToString();
                }
                if (valuenode.SecundaryValue != null)
                {
                    int idx = enumType.TryIndexOf(valuenode.SecundaryValue);
                    if (idx < 0)
                        return String.Format(Localization.lookup("IllegalValueProperty"), valuenode.SecundaryValue, displayName);
                    valuenode.SecundaryValue = idx.ToString();
                }
            }
            return null;
        }
#endif

        public List<SortingProperties> GetSortProperties(bool hideNoSQL)
        {
            SortingProperties = new List<SortingProperties>();
            var tableprops = GetDisplayProperties(hideNoSQL);
            if (DefaultSort != null)
            {
                foreach (var sp in DefaultSort)
                {
                    if (tableprops.Where(dp => dp.PropertyName == sp.PropertyName).FirstOrDefault() != null)
                    {
                        SortingProperties sps = new SortingProperties(sp.PropertyName);
                        sps.Ascending = sp.Ascending;
                        sp.propInfo = TableType.GetProperty(sp.PropertyName);
                        SortingProperties.Add(sps);
                    }
                }
            }

            return this.SortingProperties;
        }

        public List<FilterProperties> GetFilterProperties(bool hideNoSQL)
        {
            FilterProperties = new List<FilterProperties>();
            var tableprops = GetDisplayProperties(hideNoSQL);

            List<string> userfieldsStrings;
            if (this.UserFields != null)
                userfieldsStrings = UserFields.Select(u => u._Prompt == null ? u._Name : Torlatec.ClientTools.Util.UtilFunctions.LocalizePrompt(u._Prompt)).ToList();
            else
                userfieldsStrings = new List<string>();

            if (DefaultFilters == null)
            {
                if (tableprops.Count > 0)
                    FilterProperties.Add(new FilterProperties { PropertyName = tableprops[0].PropertyName });
                else if (userfieldsStrings.Count > 0)
                    FilterProperties.Add(new FilterProperties { PropertyName = userfieldsStrings[0] });
            }
            else foreach (var df in DefaultFilters)
                {
                    var fp = new FilterProperties();
                    fp.UserInput = df.value != null ? df.value : string.Empty;
                    fp.ParameterType = df.parameterType;
                    if (df.parameterType == null)
                    {
                        var tp = tableprops.Where(p => (p.PropertyName == df.name)).FirstOrDefault();

                        if (tp != null)
                        {
                            fp.PropertyName = tp.PropertyName;
                            FilterProperties.Add(fp);
                        }
                        else if (this.UserFields != null)
                        {
                            var userfld = userfieldsStrings.Where(p => (p == df.name)).FirstOrDefault();
                            if (userfld != null)
                            {
                                fp.PropertyName = userfld;
                                FilterProperties.Add(fp);
                            }
                        }
                    }
                    else
                    {
                        fp.PropertyName = df.name;
                        FilterProperties.Add(fp);
                    }
                }

            return FilterProperties;
        }

#if !SILVERLIGHT
        private static Type GetDimensionForiegnKey(PropertyInfo pInfo)
        {
            var fkAttr = (Common.ForeignKeyAttribute[])pInfo.GetCustomAttributes(typeof(Common.ForeignKeyAttribute), true);
            if (fkAttr.Length > 0)
                return fkAttr[0].ForeignKeyTable;
            else
                return null;
        }

        public List<DisplayProperties> GetDisplayProperties(bool hideNoSQL)
        {
            return GetDisplayProperties(hideNoSQL, false);
        }
        public List<DisplayProperties> GetDisplayProperties(bool hideNoSQL, bool setDimensionFkey)
        {
            return  GetDisplayProperties(hideNoSQL, setDimensionFkey, TableType, API, UserFields);
        }


        public static List<DisplayProperties> GetDisplayProperties(bool hideNoSQL, bool setDimensionFkey, Type tableType, ZenmeTor.System.CrudAPI api, Torlatec.DataModel.TableField[] userFields)
        {
            var props = tableType.GetProperties();
            var propsselection = props.Where(p => (p.GetCustomAttributes(typeof(DisplayAttribute), true).Length > 0));
            if (hideNoSQL)
                propsselection = propsselection.Where(p => p.GetCustomAttributes(typeof(Common.NoSQL), true).Length == 0);

            var displayProps = new List<DisplayProperties>(props.Length);
            foreach (var prop in propsselection)
            {
                string displayName = GetDisplayName(prop);
                DisplayProperties displayProperty = new DisplayProperties()
                {
                    PropertyName = prop.Name,
                    DisplayName = displayName,
                    PropertyType = prop.PropertyType,
                };
                displayProps.Add(displayProperty);
                var fk = prop.GetCustomAttributes(typeof(Torlatec.Common.ForeignKeyAttribute), true);
                if (fk.Length > 0)
                    displayProperty.ForeignKey = ((Torlatec.Common.ForeignKeyAttribute)fk[0]).ForeignKeyTable;

                var appEnum = prop.GetCustomAttributes(typeof(AppEnumAttribute), true);
                if (appEnum.Length > 0)
                    displayProperty.EnumName = ((AppEnumAttribute)appEnum[0]).EnumName;
            }

            if (api != null)
            {
                var company = api.CompanyEntity;
                if (company.NumberOfDimensions > 0)
                {
                    var count = 1;

                    foreach (var dimProp in Torlatec.ClientTools.Util.UtilFunctions.GetDimensionPropertiesInfoFromType(tableType))
                    {
                        if (count <= company.NumberOfDimensions)
                        {
                            DisplayProperties dimDispProp = new DisplayProperties();
                            dimDispProp.PropertyType = dimProp.PropertyType;

                            switch (count)
                            {
                                case 1:
                                    dimDispProp.DisplayName = company._Dim1;
                                    break;
                                case 2:
                                    dimDispProp.DisplayName = company._Dim2;
                                    break;
                                case 3:
                                    dimDispProp.DisplayName = company._Dim3;
                                    break;
                                case 4:
                                    dimDispProp.DisplayName = company._Dim4;
                                    break;
                                case 5:
                                    dimDispProp.DisplayName = company._Dim5;
                                    break;
                            }
                            if (setDimensionFkey)
                                dimDispProp.ForeignKey = GetDimensionForiegnKey(dimProp);
                            count++;
                            if (dimDispProp.PropertyName == null)
                                dimDispProp.PropertyName = dimProp.Name;
                            displayProps.Add(dimDispProp);
                        }
                    }
                }

                var varCount = 1;
                foreach (var varProp in props.Where(p => p.Name.StartsWith("Variant") && p.GetCustomAttributes(typeof(DisplayAttribute), true).Length > 0 &&
                                                         p.GetCustomAttributes(typeof(Common.NoSQL), true).Length == 0))
                {
                    if (varCount <= company.NumberOfVariants)
                    {
                        DisplayProperties dimDispProp = new DisplayProperties();
                        dimDispProp.PropertyType = varProp.PropertyType;
                        switch (varCount)
                        {
                            case 1:
                                dimDispProp.DisplayName = company._Variant1;
                                break;

                            case 2:
                                dimDispProp.DisplayName = company._Variant2;
                                break;

                            case 3:
                                dimDispProp.DisplayName = company._Variant3;
                                break;

                            case 4:
                                dimDispProp.DisplayName = company._Variant4;
                                break;

                            case 5:
                                dimDispProp.DisplayName = company._Variant5;
                                break;
                        }
                        varCount++;
                        if (dimDispProp.PropertyName == null)
                            dimDispProp.PropertyName = varProp.Name;
                        displayProps.Add(dimDispProp);
                    }
                }

            }

            if (userFields != null)
            {
                foreach (var uf in userFields)
                {
                    var exists = displayProps.Where(d => d.PropertyName == uf._Name).FirstOrDefault();
                    if (exists == null)
                    {
                        var dispprop = new DisplayProperties()
                        {
                            PropertyName = uf._Name,
                            DisplayName = uf._Prompt == null ? uf._Name : Torlatec.ClientTools.Util.UtilFunctions.LocalizePrompt(uf._Prompt),
                            PropertyType = getPropertyTypeFromCustomType(uf._FieldType)
                        };
                        displayProps.Add(dispprop);
                    }
                }
            }
            return displayProps.OrderBy(x => x.DisplayName).ToList();
        }

        public static Type getPropertyTypeFromCustomType(Torlatec.DataModel.CustomTypeCode cs)
        {
            var t = typeof(string);
            switch (cs)
            {
                case Torlatec.DataModel.CustomTypeCode.Boolean:
                    t = typeof(bool);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Date:
                case Torlatec.DataModel.CustomTypeCode.DateTime:
                    t = typeof(DateTime);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Double:
                    t = typeof(Double);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Enum:
                    t = typeof(Enum);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Integer:
                    t = typeof(int);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Money:
                    t = typeof(int);
                    break;
                case Torlatec.DataModel.CustomTypeCode.Single:
                    t = typeof(Single);
                    break;
                case Torlatec.DataModel.CustomTypeCode.String:
                    t = typeof(string);
                    break;
            }

            return t;
        }

        public static string GetDisplayName(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
                return null;
            var attrs = (DisplayAttribute[])propertyInfo.GetCustomAttributes(typeof(DisplayAttribute), true);
            if (attrs.Length == 0)
                return propertyInfo.Name;
            var attr = (DisplayAttribute)attrs[0];
            var resourceType = attr.ResourceType;
            if (resourceType == null)
                return attr.Name;
            PropertyInfo prop = resourceType.GetProperty(attr.Name);
            if (prop == null)
                return attr.Name;
            return prop.GetValue(0, null).ToString();
        }
#endif

        public static void ConvertPropValuePair(IList<PropValuePair> props, out List<FilterProperties> filters, out SortingProperties[] sorters)
        {
            List<SortingProperties> sortingList = null;
            List<FilterProperties> filterList = null;
            foreach (var prop in props)
            {
                if (prop.Nodetype == SelectType.OrderBy)
                {
                    // Add sorting to new model
                    if (sortingList == null)
                        sortingList = new List<SortingProperties>();
                    sortingList.Add(new SortingProperties(prop.Prop) { Ascending = !prop.Descending });
                    continue;
                }
                else if (prop.Nodetype != SelectType.Where || prop.OrList == null || prop.OrList.Count == 0)
                    continue;

                String strFilter = "";
                bool isDate = (prop.type == (byte)Torlatec.DataModel.CustomTypeCode.Date);
                foreach (var orOpr in prop.OrList)
                {
                    string filterStr = orOpr.Value;
                    if (isDate)
                        filterStr = (new DateTime(Torlatec.Common.Utility.NumberConvert.ToInt(filterStr)).ToString());
                    if (strFilter.Length > 0)
                        strFilter += ";";
                    if (orOpr.IsNot)
                        strFilter += "!";
                    switch (orOpr.Opr)
                    {
                        case CompareOperator.Equal:
                            strFilter += filterStr;
                            break;
                        case CompareOperator.NotEqual:
                            strFilter += "!" + filterStr;
                            break;
                        case CompareOperator.GreaterThanOrEqual:
                            strFilter += filterStr + "..";
                            break;
                        case CompareOperator.LessThanOrEqual:
                            strFilter += ".." + filterStr;
                            break;
                        case CompareOperator.GreaterThan:
                            strFilter += ">" + filterStr;
                            break;
                        case CompareOperator.LessThan:
                            strFilter += "<" + filterStr;
                            break;
                        case CompareOperator.StartsWith:
                            strFilter += filterStr + "*";
                            break;
                        case CompareOperator.EndsWith:
                            strFilter += "*" + filterStr;
                            break;
                        case CompareOperator.Between:
                        case CompareOperator.NotBetween:
                            strFilter += filterStr + "..";
                            break;
                        case CompareOperator.Contains:
                            strFilter += "*" + filterStr + "*";
                            break;
                    }

                    if (orOpr.SecundaryValue != null)
                    {
                        filterStr = orOpr.SecundaryValue;
                        if (isDate)
                            filterStr = (new DateTime(Torlatec.Common.Utility.NumberConvert.ToInt(filterStr)).ToString());
                        strFilter += filterStr;
                    }
                }
                // Add filter to new model
                if (strFilter.Length > 0)
                {
                    if (filterList == null)
                        filterList = new List<FilterProperties>();
                    filterList.Add(new FilterProperties { PropertyName = prop.Prop, UserInput = strFilter });
                }

            } // End foreach
            filters = filterList;
            sorters = sortingList?.ToArray();
        }
    }
#endif
}
