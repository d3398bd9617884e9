/*
 * A child record that ties a mapping group (by name) and a tag type (by row id) to a table class
 * id and a property name. It streams under class id 418. GetTablePropertyValueFromEntity uses
 * reflection to find an object whose ClassId matches _TableId and read that property as text.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using System.Linq;
using System;
namespace Torlatec.DataModel
{
    public class eDeliveryMapping : TorlatecChildEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 418;
        private int _CompanyId;
        public string _Group;
        public string _Property;
        public int _Tag;
        public int _TableId;
        public bool MasterIsSet() { return Streaming.HasValue(this._Group); }
        public Type GetMaster() { return typeof(Torlatec.DataModel.eDeliveryMappingGroup); }
        /// <summary>
        /// A group master sets _Group from its name, and a tag-type master sets _Tag from its
        /// RowId. Any other master sets only the company id.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { this._CompanyId = MasterEntity.CompanyId; Torlatec.DataModel.eDeliveryMappingGroup master1 = MasterEntity as Torlatec.DataModel.eDeliveryMappingGroup; if (master1 != null) { this._Group = master1._Name; return; } Torlatec.DataModel.eDeliveryTagType master2 = MasterEntity as Torlatec.DataModel.eDeliveryTagType; if (master2 != null) { this._Tag = master2.RowId; return; } }
	public Type BaseEntityType() { return typeof(eDeliveryMapping); }

        public override bool Equals(object obj)
        {
            eDeliveryMapping other = obj as eDeliveryMapping;
            // Keys are compared only when the other has a tag or this has a group. Otherwise the
            // call falls back to base equality.
            if (other != null && (Streaming.HasValue(other._Tag) || Streaming.HasValue(this._Group)))
                return  this._Group == other._Group && this._Tag == other._Tag;
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return  Util.GetHashCode(_Tag) * Util.GetHashCode(_Group);
        }

        
        
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        
        /// <summary>
        /// loadFields reads these four values back in this same order, so the two methods must
        /// change together.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
    {
        w.writeNum(this._Tag);
        w.writeNum(this._TableId);
        w.write(this._Property);
        w.write(this._Group);
    }
    public void loadFields(CustomReader r, int SavedWithVersion)
    {
        if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
        this._CompanyId = r.CompanyId;
        this._Tag = (int)r.readNum();
        this._TableId = (int)r.readNum();
        this._Property = r.readString();
        this._Group = Streaming.ReadKeyStr(r, typeof(eDeliveryMappingGroup));
    }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        /// <summary>
        /// Returns null when entity is null, when no object with class id _TableId is found, or
        /// when that object has no readable property named _Property.
        /// </summary>
        public string GetTablePropertyValueFromEntity(TorlatecBaseEntity entity, CompanyClient company)
        {
            if (entity == null) return null;
            // Uses the entity itself if its class id matches. Otherwise it scans the properties of
            // the type that Global.GetTableWithUserFields returns whose type derives from
            // TorlatecBaseEntity, reads each from entity (a throwing getter yields null), and
            // takes the first non-null value with a matching class id.
            var embeddedEntity = entity.ClassId() == _TableId ? entity : Global.GetTableWithUserFields((Company)company, entity.GetType(), true)
                .GetProperties()
                .Where(p => typeof(TorlatecBaseEntity).IsAssignableFrom(p.PropertyType))
                .Select(prop =>
                {
                    try
                    {
                        return (TorlatecBaseEntity)prop.GetValue(entity);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                })
                .FirstOrDefault(obj => obj != null && obj.ClassId() == _TableId);
            // The company is the last candidate, so a company-level property can also be mapped.
            if (embeddedEntity == null && company.ClassId() == _TableId) embeddedEntity = company;
            if (embeddedEntity == null) return null;
            var propValue = embeddedEntity.GetType().GetProperties().Where(prop => prop.Name == _Property).Select(prop =>
            {
                try
                {
                    var val = prop.GetValue(embeddedEntity) ?.ToString();
                    // A null or empty value becomes " ", so the FirstOrDefault filter, which skips
                    // empty strings, keeps a property that exists. Only a getter that throws is
                    // skipped.
                    return string.IsNullOrEmpty(val) ? " " : val;
                }
                catch (Exception)
                {
                    return null;
                }
            }).FirstOrDefault(val => !string.IsNullOrEmpty(val));

            return propValue;
        }
    }
}
