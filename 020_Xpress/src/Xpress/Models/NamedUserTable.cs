using Torlatec.DataModel;

namespace Xpress.Models
{
    /// <summary>
    /// A till's user table that has no defined id: its table is the company's user table named
    /// like the class, the rule Company.SetTableId keeps for such tables. Until the record has a
    /// company, the table stays unknown (0).
    /// </summary>
    public abstract class NamedUserTable : TableDataWithKey
    {
        public override int UserTableId => _TableNo != 0 || _CompanyId == 0 ? _TableNo : Company.Get(_CompanyId)?.UserTables?.Find(t => t._Name == GetType().Name)?.RowId ?? 0;
    }
}
