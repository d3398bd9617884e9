/*
 * Holds the client-side registry of table types and lookups between table ids, base entity types
 * and client types, both built-in and company-specific user tables. InitTypes reads the Tables
 * array once and fills two static dictionaries: one from base entity type to client type for IdKey
 * tables, and one from class id to base entity type. BaseType2ClientRefType, ClassId2BaseType,
 * GetStandardRefTables and GetStandardUserRefTables read those dictionaries, so InitTypes must run
 * before them. The other helpers resolve types by name or ask a Company for the type that carries
 * its user-defined fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using Torlatec.Common;
using Torlatec.DataModel;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    public static class Global
    {
        /// <summary>
        /// Maps each IdKey table's base entity type to the client type it came from. It stays null
        /// until InitTypes runs, and InitTypes uses that null as its run-once guard.
        /// </summary>
        static Dictionary<Type, Type> ClientRefTypes;
        /// <summary>
        /// Maps a class id to its base entity type. InitTypes fills it from the Tables array and
        /// then adds a fixed set of ids; ClassId2BaseType reads it.
        /// </summary>
        static Dictionary<int, Type> _TableId2Type;
        /// <summary>
        /// Gives null if no company has that id or if the cached company is not a CompanyClient,
        /// because of the "as" cast.
        /// </summary>
        public static CompanyClient? CompanyRef(int CompanyId)
        {
            return Company.Get(CompanyId) as CompanyClient;
        }

        /// <summary>
        /// Type.GetType with a namespace-qualified but not assembly-qualified name searches only
        /// the calling assembly and the core library, so any type outside those gives null.
        /// </summary>
        public static Type? GetType(string Name)
        {
            return Type.GetType("Torlatec.DataModel." + Name);
        }

        /// <summary>
        /// Same as the two-argument overload with OnlyATableOnce false, so a table that has a
        /// user-field type shows up twice.
        /// </summary>
        public static List<Type> GetTables(Company Comp) 
        {
            return GetTables(Comp, false);
        }

        /// <summary>
        /// With OnlyATableOnce false, each table is added and then followed by its user-field type
        /// if the company has one. With true, only one entry is kept, the user-field type when it
        /// exists and otherwise the plain table. For example, if DebtorClient has a user type U,
        /// false yields DebtorClient and U, while true yields only U. It reads _Tables directly
        /// rather than Tables.
        /// </summary>
        public static List<Type> GetTables(Company Comp, bool OnlyATableOnce)
        {
            var LnC = _Tables.Length;
            // The extra 10 slots in the capacity only pre-size the list; with OnlyATableOnce false
            // it can still grow past that.
            var listOfTables = new List<Type>(LnC + 10);
            for (int i = 0; i < LnC; i++)
            {
                var Table = _Tables[i];
                if (Table != null)
                {
                    if (!OnlyATableOnce)
                        listOfTables.Add(Table);
                    // force is false here, so newTbl is null whenever the company defines no user
                    // type for this table, and that null picks the branch below.
                    var newTbl = GetTableWithUserFields(Comp, Table, false);
                    if (newTbl != null)
                        listOfTables.Add(newTbl);
                    else if (OnlyATableOnce)
                        listOfTables.Add(Table);
                }
            }

            return listOfTables;
        }
        
        /// <summary>
        /// Asks the company for the type that adds its user fields to ClientTable. When there is
        /// none it returns null, unless force is true, in which case it returns ClientTable itself.
        /// With force true the result is never null, provided Comp.GetUserType does not throw.
        /// </summary>
        public static Type? GetTableWithUserFields (Company Comp, Type ClientTable, bool force)
        {
            var NewType = Comp.GetUserType(ClientTable);
            if (NewType == null)
            {
                if (!force)
                    return null;
                NewType = ClientTable;
            }
            return NewType;
        }

        public static Type? GetTableWithUserFields(Company Comp, Type ClientTable, out TorlatecBaseEntity? BaseType)
        {
            BaseType = null;
            return null;
        }

        /// <summary>
        /// Gathers the UserType of every user table in the company and skips entries whose UserType
        /// is null. It returns an empty list, not null, when the company has no UserTables
        /// collection.
        /// </summary>
        public static List<Type> GetUserTables(Company Comp)
        {
            var Tables = Comp.UserTables;
            if (Tables != null)
            {
                var tables = new List<Type>(Tables.Count);
                foreach (var table in Tables)
                {
                    var userType = table.UserType;
                    if (userType != null)
                        tables.Add(userType);
                }
                return tables;
            }
            return new List<Type>();
        }

        public static Type? GetUserTable(Company Comp, TableHeader tbl)
        {
            // Delegates to TableUserTypes and passes the localized text for "Name" as its third
            // argument.
            return TableUserTypes.GetUserTable(Comp, tbl, Localization.lookup("Name"));
        }

        /// <summary>
        /// Resolves in the client namespace, while GetTableType and GetType resolve the same short
        /// name in Torlatec.DataModel. The same lookup limits apply: the calling assembly and the
        /// core library only.
        /// </summary>
        public static Type? GetClientTableType(string Name)
        {
            return Type.GetType("Torlatec.ClientTools.DataModel." + Name);
        }

        public static Type? GetTableType(string Name)
        {
            return Type.GetType("Torlatec.DataModel." + Name);
        }

        /// <summary>
        /// Returns the first type whose full name ends with Name on a whole segment boundary. For
        /// example, "DebtorClient" matches "Torlatec.ClientTools.DataModel.DebtorClient" and
        /// "DebtorClient", but not "Torlatec.SomeDebtorClient".
        /// </summary>
        public static Type? GetClientTableType(string Name, System.Collections.Generic.IEnumerable<Type> types)
        {
            // Compares each type's full name with Name backwards from the last character. p walks
            // the type name and pC walks Name. A mismatch moves on to the next type. When all of
            // Name has matched, the hit counts only if it starts the string or follows a '.'.
            // Trace for "Debtor" against "A.Debtor": r,o,t,b,e,D match, pC drops below 0 at p=2,
            // and tLn[1] is '.', so the type is returned.
            foreach (Type typ in types)
            {
                // Name must be non-empty, because pC would start at -1 and the first comparison
                // would index Name out of range.
                int pC = Name.Length - 1;
                var tLn = typ.ToString();
                int p = tLn.Length;
                // The pre-decrement means the first character compared is the last one. If the
                // type name is shorter than Name, p reaches -1 before pC does, and the loop ends
                // without a match.
                while ((p = (p - 1)) >= 0)
                {
                    if (tLn[p] != Name[pC])
                        break;
                    if ((--pC) < 0)
                    {
                        if (p == 0 || (p > 0 && tLn[p - 1] == '.'))
                            return typ;
                        break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live key collection of ClientRefTypes, the base entity types of the IdKey
        /// tables. It throws if InitTypes has not run yet.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Type> GetStandardRefTables()
        {
            return ClientRefTypes.Keys;
        }

        /// <summary>
        /// Returns the live value collection of ClientRefTypes, the client types registered for
        /// IdKey tables. InitTypes must have run first.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Type> GetStandardUserRefTables()
        {
            return ClientRefTypes.Values;
        }

        /// <summary>
        /// Gives the client type registered for a base entity type, or null when the type is not an
        /// IdKey table in Tables.
        /// </summary>
        public static Type? BaseType2ClientRefType(Type baseType)
        {
            Type clientType;
            if (ClientRefTypes.TryGetValue(baseType, out clientType))
                return clientType;
            return null;
        }

        /// <summary>
        /// Looks only in the static built-in map, so it gives null for user-table ids, which need
        /// the overload that takes a CompanyId.
        /// </summary>
        public static Type? ClassId2BaseType(int TableId)
        {
            Type? Licence;
            if (_TableId2Type.TryGetValue(TableId, out Licence))
                return Licence;
            return null;
        }

        /// <summary>
        /// Ids of 65536 and above refer to company user tables. The offset is removed and the
        /// remainder is matched against each user table's RowId, so 65539 finds the user table with
        /// RowId 3. Lower ids use the static map. It returns null if the company or the row is not
        /// found.
        /// </summary>
        public static Type? ClassId2BaseType(int CompanyId, int TableId)
        {
            Type? type;
            if (TableId >= 65536)
            {
                var company = Company.Get(CompanyId);
                var userTables = company?.UserTables;
                if (userTables != null)
                {
                    // The reduced id is only used inside this branch, so it does not affect the
                    // static-map lookup below.
                    TableId = TableId - 65536;
                    for (int i = 0; i < userTables.Count; i++)
                    {
                        if (userTables[i].RowId == TableId)
                            return userTables[i].UserType;
                    }
                }
            }
            else if (_TableId2Type.TryGetValue(TableId, out type))
                return type;
            return null;
        }

        /// <summary>
        /// Idempotent. Once ClientRefTypes exists, later calls return at once. Nothing here locks,
        /// so two first calls running at the same moment could both build the dictionaries.
        /// </summary>
        public static void InitTypes()
        {
            if (ClientRefTypes != null)
                return;

            var Tables = Global.Tables;
            var LnC = Tables.Length;
            // The capacity is half the table count, for example 100 for 200 tables. It is only an
            // initial size, since the number of IdKey tables is not known in advance.
            ClientRefTypes = new Dictionary<Type, Type>(LnC >> 1);
            _TableId2Type = new Dictionary<int, Type>(LnC + 6);
            for (int i = 0; i < LnC; i++)
            {
                var Table = Tables[i];
                // Every type in Tables needs a public parameterless constructor, because
                // Activator.CreateInstance throws otherwise. Types that are not TorlatecBaseEntity
                // are ignored.
                if (Activator.CreateInstance(Table) is TorlatecBaseEntity baseTable)
                {
                    // Only IdKey entities go into the ref map, keyed by their base entity type.
                    // Dictionary.Add throws if two tables in Tables report the same base entity
                    // type.
                    if (baseTable is IdKey)
                        ClientRefTypes.Add(baseTable.BaseEntityType(), Table);

                    // The first table with a given class id wins, and later tables with that id
                    // are skipped. The map stores the base entity type, not the client type found
                    // in Tables.
                    var id = baseTable.ClassId();
                    if (!_TableId2Type.ContainsKey(id))
                        _TableId2Type.Add(id, baseTable.BaseEntityType());
                }
            }
            // These fixed ids are added after the loop with an unguarded Add, which throws
            // ArgumentException if any table in Tables has already registered the same id.
            _TableId2Type.Add(70, typeof(Torlatec.DataModel.UserLayout));
            _TableId2Type.Add(101, typeof(Torlatec.DataModel.UserReport));
            _TableId2Type.Add(61, typeof(Torlatec.DataModel.TableData));
            _TableId2Type.Add(400, typeof(Torlatec.DataModel.TableTrans));
            _TableId2Type.Add(354, typeof(Torlatec.DataModel.BankLog));
            _TableId2Type.Add(85, typeof(Torlatec.DataModel.Balance));
        }

        /// <summary>
        /// The master list of client table types. InitTypes instantiates every entry, so each needs
        /// a public parameterless constructor. GetTables skips null entries.
        /// </summary>
        public static Type[] _Tables = { typeof(UserClient), typeof(UserLabelClient), typeof(UserProfileClient), typeof(UserProfileUserClient),
            typeof(UserProfileControlClient), typeof(UserProfileTableAccessClient), typeof(UserProfileRestrictedMethodClient), typeof(UserTableAccessClient),
            typeof(UserRestrictedMethodClient), typeof(CompanyClient), typeof(CompanyNumberClient), typeof(DistributorClient), typeof(ResellerClient),
            typeof(AccountantClient), typeof(UserDocsClient), typeof(UserNotesClient), typeof(NoteGroupClient), typeof(VouchersClient), typeof(DocumentFolderClient),
            typeof(AttachmentGroupClient), typeof(ContactClient), typeof(CreditorClient), typeof(DebtorClient), typeof(DebtorLayoutGroupClient),
            typeof(DebtorGroupClient), typeof(CreditorGroupClient) , typeof(CreditorInvoiceClient), typeof(CreditorDeliveryNoteClient), typeof(CreditorLayoutGroupClient),
            typeof(DebtorInvoiceClient), typeof(DebtorDeliveryNoteClient), typeof(CreditorOrderClient), typeof(CreditorOrderGroupClient), typeof(DebtorOfferClient),
            typeof(DebtorOrderClient), typeof(DebtorOrderGroupClient), typeof(CreditorOrderLineClient), typeof(DebtorOfferLineClient), typeof(DebtorOrderLineClient),
            typeof(CreditorTransClient), typeof(DebtorTransClient), typeof(CreditorTransOpenClient), typeof(DebtorTransOpenClient), typeof(DebtorTransCollectClient), 
            typeof(ShipmentTypeClient), typeof(DeliveryTermClient), typeof(PaymentTermClient), typeof(BankImportFormatClient), typeof(BankImportMapClient), 
            typeof(CreditorPaymentFormatClient), typeof(DebtorPaymentFormatClient), typeof(CreditorOrderCostClient), typeof(CreditorOrderCostLineClient), 
            typeof(DCGroupPostingClient), typeof(DebtorPaymentMandateClient), typeof(DCPreviousAddressClient), typeof(DebtorProjTaskGroupClient), 
            typeof(DebtorDeliveryNoteLineClient), typeof(CreditorDeliveryNoteLineClient), typeof(DebtorBudgetLineClient), typeof(CreditorBudgetLineClient),
            typeof(CrmFollowUpClient), typeof(CrmFollowUpGroupClient), typeof(CrmProductClient), typeof(CrmInterestClient), typeof(CrmProspectClient), typeof(CrmGroupClient),
            typeof(CrmCampaignClient), typeof(CrmCampaignGroupClient), typeof(CrmCampaignMemberClient), typeof(GLAccountClient), typeof(GLTransClient), typeof(GLTransSumClient),
            typeof(GLTransDCSumClient), typeof(GLTransLogClient), typeof(GLTransDeletedClient), typeof(GLClosingSheetClient), typeof(GLClosingSheetLineClient),
            typeof(GLBudgetClient), typeof(GLBudgetBudgetClient), typeof(GLBudgetLineClient), typeof(GLDailyJournalClient), typeof(GLDailyJournalLineClient), typeof(GLDailyJournalPostedClient),
            typeof(GLOffsetAccountTemplateClient), typeof(GLOffsetAccountLineClient), typeof(GLTransTypeClient), typeof(GLReportLineClient), typeof(GLReportTemplateClient),
            typeof(GLSplitLineClient), typeof(GLSplitAccountClient), typeof(GLSplitTemplateClient), typeof(GLVatClient), typeof(GLDimType1Client), typeof(GLDimType2Client),
            typeof(GLDimType3Client), typeof(GLDimType4Client), typeof(GLDimType5Client), typeof(GLChargeGroupClient), typeof(GLInterestGroupClient), typeof(GLStandardCharOfAccountClient),
            typeof(CompanyFinanceYearClient), typeof(FamClient), typeof(FAMGroupClient), typeof(FAMTransClient), typeof(FAMTransSumClient), typeof(BankStatementClient), typeof(BankStatementLineClient),
            typeof(InvGroupClient), typeof(InvItemClient), typeof(InvTransClient), typeof(DebtorInvoiceLines), typeof(CreditorInvoiceLines), typeof(InvTransProject), 
            typeof(InvJournalClient), typeof(InvJournalPostedClient), typeof(InvJournalLineClient), typeof(InvBOMClient), typeof(InvVariant1Client), typeof(InvVariant2Client),
            typeof(InvVariant3Client), typeof(InvVariant4Client), typeof(InvVariant5Client), typeof(InvVariantCombiClient), typeof(InvStandardVariantClient),typeof(InvStandardVariantCombiClient),
            typeof(InvVariantDetailClient), typeof(InvWarehouseClient), typeof(InvLocationClient), typeof(InvItemNameGroupClient), typeof(InvItemTextClient), typeof(InvUnitGroupClient),
            typeof(InvUnitGroupLineClient), typeof(InvDiscountGroupClient), typeof(InvDutyGroupClient), typeof(InvDutyGroupLineClient), typeof(InvDutyExemptClient), typeof(InvBrandGroupClient),
            typeof(InvCategoryGroupClient), typeof(InvStatisticsGroupClient), typeof(InvPurchaseAccountClient), typeof(DebtorPriceListClient), typeof(CreditorPriceListClient), typeof(InvPriceListLineClient),
            typeof(InvPriceListFeeClient), typeof(InvSerieBatchClient), typeof(InvSerieBatchStorageClient), typeof(InvTransSerieBatchClient), typeof(InvPackagingProductClient), typeof(InvPackagingTransClient),
            typeof(DebtorPackingShipmentClient), typeof(DebtorPackingShipmentLineClient), typeof(DebtorPackingShipmentModelClient), typeof(InvItemStorageClient), typeof(ProductionOrderClient),
            typeof(ProductionOrderLineClient), typeof(ProductionPostedClient), typeof(ProductionPostedTransClient), typeof(ProductionOrderGroupClient), typeof(EmployeeInvSales), typeof(EmployeeDebSales),
            typeof(EUInvStat), typeof(InvSumDate), typeof(InvSumClient), typeof(InvStockStatus), typeof(InvReservationClient),
            typeof(ProjectClient), typeof(ProjectCategoryClient), typeof(ProjectBudgetClient), typeof(ProjectBudgetLineClient), typeof(ProjectBudgetGroupClient), typeof(ProjectCategoryChargeClient),
            typeof(ProjectEmployeeClient), typeof(ProjectTransClient), typeof(ProjectGroupClient), typeof(ProjectJournalClient), typeof(ProjectJournalLineClient), typeof(ProjectJournalPostedClient),
            typeof(ProjectOnAccountInvoiceLineClient), typeof(ProjectTaskClient), typeof(PrTaskGroupClient), typeof(PrWorkSpaceClient), typeof(WorkInstallationClient),
            typeof(WorkInstallationGroupClient), typeof(TMEmpCalendarClient), typeof(TMEmpCalendarLineClient), typeof(TMEmpCalendarSetupClient), typeof(TMApprovalSetupClient), typeof(TMJournalLineClient),
            typeof(ProjectInvoiceProposalClient), typeof(ProjectInvoiceProposalLineClient), typeof(ProjectOrderClient),
            typeof(ProjectReservationLineClient), typeof(EmployeeRegistrationLineClient), typeof(ProjectBudgetCategorySumClient), typeof(ProjectBudgetCategoryTypeSumClient), typeof(ProjectTransCategorySumClient),
            typeof(ProjectTransCategoryTypeSumClient), typeof(PrCategoryClient), typeof(PrTypeClient), typeof(PrStandardClient),typeof(PrStandardCategoryClient), typeof(PrStandardCategoryChargeClient),
            typeof(EmployeeClient), typeof(EmployeeCommissionClient), typeof(EmployeePriceClient), typeof(EmployeeGroupClient), typeof(EmployeeJournalLineClient), typeof(EmpPayrollCategoryClient), 
            typeof(EmpPayrollCategoryEmployeeClient), typeof(CreditorPriceClient), typeof(CreditorPaymentAccountClient), typeof(CompanyDocumentLayoutClient), typeof(CompanyDocumentClient), typeof(CompanyFolderClient),
            typeof(CompanySettingsClient), typeof(CompanySMTPClient), typeof(CompanyUserAccessClient), typeof(CompanyAddressClient), typeof(NumberSerieClient), typeof(PartnerInvoiceClient), typeof(SubscriptionClient),
            typeof(SubscriptionInvoiceClient), typeof(SubscriptionInvoiceLineClient), typeof(SubscriptionChargeClient), typeof(SubscriptionPricelistClient), typeof(SubscriptionPricelistLineClient),
            typeof(ExchangeRateClient), typeof(ExchangeRateCompanyClient),
            typeof(TableValueClient), typeof(TablePropertyClient), typeof(TableHeaderClient), typeof(TableFieldsClient), typeof(AccountantClientInfoClient), typeof(IndustryCodeClient), typeof(DatevLogClient),
            typeof(TableChangeEventClient), typeof(TableChangeLogClient), typeof(TableFieldChangeLogClient), typeof(TableTriggerClient),typeof(UserLoginHistoryClient), typeof(AppIndentClient),
            typeof(UserPluginClient), typeof(UserTableFieldAccessClient), typeof(UserProfileTableFieldAccessClient), typeof(eDeliveryMappingGroupClient), typeof(eDeliveryTagTypeClient), typeof(eDeliveryMappingClient),typeof(eDeliveryMappingMemberClient) };
        /// <summary>
        /// Starts as the same array reference as _Tables. InitTypes reads Tables, while GetTables
        /// reads _Tables, so replacing one field does not change the other.
        /// </summary>
        public static Type[] Tables = _Tables;
    }
}
