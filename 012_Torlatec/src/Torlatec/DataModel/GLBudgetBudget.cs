/*
 * Links a budget, named by _BudgetId, to a sub-budget named by _SubBudget; both names are resolved
 * as GLBudget keys when loading. SetMaster fills the budget name from the parent GLBudget, and
 * equality compares both names once either side has a budget id.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class GLBudgetBudget : TorlatecChildEntity
    {
        #region Private fields
        private int _CompanyId;
        #endregion

        #region Standard properties
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion

        #region Class properties        
        public string _BudgetId;
        public string _SubBudget;
        #endregion

        #region method implementation
        public bool HasValues() { return _SubBudget.HasValue(); }
        public bool MasterIsSet() { return _BudgetId.HasValue(); }
        public Type GetMaster() { return typeof(GLBudget); }
        /// <summary>
        /// The company comes from any master, but the budget name is copied only when the master is
        /// a GLBudget.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity) { _CompanyId = MasterEntity.CompanyId; var master = MasterEntity as GLBudget; if (master != null) _BudgetId = master._Name; }
        #endregion

        #region serialize support
        public Type BaseEntityType() { return typeof(GLBudgetBudget); }

        public override bool Equals(object obj)
        {
            var ob = obj as GLBudgetBudget;
            // Value equality on both names applies when either side has a budget id. Otherwise
            // only the same object is equal.
            if (ob != null && (ob._BudgetId.HasValue() || _BudgetId.HasValue()))
                return ((_SubBudget == (ob._SubBudget)) && (_BudgetId == (ob._BudgetId)));
            return object.ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            // Product of the two string hashes, so lines that are equal by value give equal
            // products.
            return Util.GetHashCode(_SubBudget) * Util.GetHashCode(_BudgetId);
        }

        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        /// <summary>
        /// Class id 171, written as a literal here, unlike GLBudget's CLASSID constant.
        /// </summary>
        public int ClassId() { return 171; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            Streaming.writeString(_BudgetId, w);
            Streaming.writeString(_SubBudget, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is accepted, matching Version, which always returns 1.
            if (SavedWithVersion != 1) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _BudgetId = Streaming.ReadKeyStr(r, typeof(GLBudget));
            _SubBudget = Streaming.ReadKeyStr(r, typeof(GLBudget));
        }
        #endregion
    }
}
