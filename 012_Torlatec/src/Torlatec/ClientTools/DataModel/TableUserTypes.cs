/*
 * Resolves the type for a user-defined table, supplies localized captions for user-document
 * fields, and orders attachment records newest first. As a side effect, GetUserTable links the
 * table header to its master table by name before returning the header's base type. Each caption
 * is looked up again on every property access, so a change of language shows up at once.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using System.Collections;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public static class TableUserTypes
    {
        public static int Count;
        public static bool ShowHiddenFields;
        public static bool AllFieldsReadWrite;

        /// <summary>
        /// Returns null when the table has neither user fields nor a primary key. Otherwise
        /// _MasterTableId is reset to 0 and then set to the RowId of the first user table named
        /// _MasterTable. A null or unmatched master name therefore leaves it at 0. The header is
        /// modified in place even though only its base type is returned.
        /// </summary>
        public static Type GetUserTable(Company Comp, TableHeader tbl, string DisplayNameForName)
        {
            var TableFields = Comp.GetUserField(BaseUserTable.GetClassIdSpecial(tbl.RowId));
            if ((TableFields == null || TableFields.Length == 0) && !tbl._HasPrimaryKey)
                return null;

            var tableName = tbl._Name;
            tbl._MasterTableId = 0;
            var masterTableName = tbl._MasterTable;
            if (masterTableName != null && Comp.UserTables != null)
            {
                foreach (var master in Comp.UserTables)
                {
                    if (master._Name == masterTableName)
                    {
                        tbl._MasterTableId = master.RowId;
                        break;
                    }
                }
            }

            return tbl.BaseTable;
        }
    }

    /// <summary>
    /// Several lookup keys differ from their property names: UserDocument uses "UserDocFile",
    /// DocumentType uses "UserDocumentType", PackNote uses "Packnote", UserLoginId uses "LoginId"
    /// and Method uses "Function".
    /// </summary>
    public class UserDocsClientText
    {
        public static string KeyStr { get { return Torlatec.ClientTools.Localization.lookup("Key"); } }
        public static string KeyName { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string PropertyOfKeyStr { get { return Torlatec.ClientTools.Localization.lookup("PropertyOfKeyStr"); } }
        public static string TableId { get { return Torlatec.ClientTools.Localization.lookup("TableId"); } }
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }
        public static string CreateDate { get { return Torlatec.ClientTools.Localization.lookup("CreateDate"); } }
        public static string UserDocument { get { return Torlatec.ClientTools.Localization.lookup("UserDocFile"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
        public static string DocumentType { get { return Torlatec.ClientTools.Localization.lookup("UserDocumentType"); } }
        public static string Invoice { get { return Torlatec.ClientTools.Localization.lookup("Invoice"); } }
        public static string Offer { get { return Torlatec.ClientTools.Localization.lookup("Offer"); } }
        public static string Confirmation { get { return Torlatec.ClientTools.Localization.lookup("Confirmation"); } }
        public static string PackNote { get { return Torlatec.ClientTools.Localization.lookup("Packnote"); } }
        public static string Requisition { get { return Torlatec.ClientTools.Localization.lookup("Requisition"); } }
        public static string UserLoginId { get { return Torlatec.ClientTools.Localization.lookup("LoginId"); } }
        public static string Url { get { return Torlatec.ClientTools.Localization.lookup("Url"); } }
        public static string Attachment { get { return Torlatec.ClientTools.Localization.lookup("Attachment"); } }
        public static string SaveOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("SaveOnInvoice"); } }
        public static string UserId { get { return Torlatec.ClientTools.Localization.lookup("UserId"); } }
        public static string Table { get { return Torlatec.ClientTools.Localization.lookup("Table"); } }
        public static string Method { get { return Torlatec.ClientTools.Localization.lookup("Function"); } }
    }

    /// <summary>
    /// Sorts descending by _Created because the arguments are swapped. If x was created after y,
    /// DateTime.Compare(y._Created, x._Created) is negative, so x comes first. Both arguments must
    /// be TableAddOnData, or the cast throws.
    /// </summary>
    public class SortUserDocs : IComparer
    {
        public int Compare(object x, object y)
        {
            TableAddOnData St1 = (TableAddOnData)y;
            TableAddOnData St2 = (TableAddOnData)x;

            return DateTime.Compare(St1._Created, St2._Created);
        }
    }
}
