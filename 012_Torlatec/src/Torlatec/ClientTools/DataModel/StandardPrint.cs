/*
 * Declares contracts for report scripts and report data. IReportScript offers typed queries,
 * cached table lookups and exchange rates, and IReportLocalization holds a localization number.
 * The report client interfaces form a tree under IStandardReportClient, which gives every report
 * kind a logo, a report name and company info.
 */
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    public interface IReportScript
    {
        /// <summary>
        /// The Query overloads differ only in which filters they take: an optional SelectType
        /// instance, master records, and property-value pairs. T must be a class that implements
        /// TorlatecBaseEntity and has a parameterless constructor, and results come back as arrays.
        /// </summary>
        T[] Query<T>(T SelectType, System.Collections.Generic.IEnumerable<TorlatecBaseEntity> Masters, System.Collections.Generic.IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new();
        T[] Query<T>(System.Collections.Generic.IEnumerable<TorlatecBaseEntity> Masters, System.Collections.Generic.IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new();
        T[] Query<T>(System.Collections.Generic.IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new();
        T[] Query<T>(TorlatecBaseEntity Masters) where T : class, TorlatecBaseEntity, new();
        T[] Query<T>(TorlatecBaseEntity Masters, System.Collections.Generic.IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new();
        T[] Query<T>() where T : class, TorlatecBaseEntity, new();

        SQLCache LoadCache(System.Type ObjectType);
        /// <summary>
        /// Cache lookups also need T to implement IdKey, and a record can be fetched either by key
        /// string or by row id.
        /// </summary>
        SQLTableCache<T> LoadCache<T>() where T : class, TorlatecBaseEntity, IdKey, new();
        T GetRecordFromCache<T>(string KeyStr) where T : class, TorlatecBaseEntity, IdKey, new();
        T GetRecordFromCache<T>(int RowId) where T : class, TorlatecBaseEntity, IdKey, new();

        /// <summary>
        /// Returns the rate from one Currencies value to another at a given date, as a double.
        /// </summary>
        double GetExchangeRate(Currencies FromCurr, Currencies ToCurr, System.DateTime dateTime);
    }

    public interface IReportLocalization
    {
        int LocalizationType { get; set; }
        void SetLocalization(int localizationType);
    }

    public interface IStandardReportClient
    {
        byte[] CompanyLogo { get; }
        string ReportName { get; }
        CompanyClient CompanyInfo { get; }
    }

    /// <summary>
    /// IDebtorStandardReport and ICreditorStandardReport add the counterparty record.
    /// IProjectBudgetEstimateStandardReport builds on the debtor one, so project reports also carry
    /// debtor info.
    /// </summary>
    public interface IDebtorStandardReport : IStandardReportClient
    {
        DebtorClient DebtorInfo { get; }
    }

    public interface ICreditorStandardReport : IStandardReportClient
    {
        CreditorClient CreditorInfo { get; }
    }

    public interface IStandardBalanceReportClient : IStandardReportClient
    {
        string FrontPageText2 { get; }
        string FrontPageText { get; }
        AccountantClient Accountant { get; }
        BalanceFrontPageReportDataClient ReportData { get; }
        AccountantClientInfoClient AccountantInfo { get; }
    }

    public interface IProjectBudgetEstimateStandardReport : IDebtorStandardReport
    {
        ProjectClient Project { get; }
        ProjectBudgetLineClient[] ProjectBudgetLines { get; }
    }

    public interface IProductionStandardReport : IStandardReportClient
    {
        ProductionOrderClient ProductionOrder { get; }
    }
}
