/*
 * Starts server-side jobs on a company financial year: recalculating or checking its sum tables,
 * erasing its transactions, and generating or removing its primo transactions. Every request sends
 * the year's `_ToDate` as a compact date. The public `ThisIsConversion` flag is added to primo
 * requests and must be set before calling.
 */
using System;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.GeneralLedger
{
    public class FinancialYearAPI : BaseAPI
    {
        public bool ThisIsConversion = false;
        public FinancialYearAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity) { }
        public FinancialYearAPI(BaseAPI api) : base(api) { }

        public Task<ErrorCodes> RecalcSumtables(CompanyFinanceYear FinancialYear)
        {
            return CallMethod(FinancialYear, new Guid(0x382FA8A4, 0xBD92, 0x4B33, 0xB8, 0x90, 0x05, 0x5C, 0xED, 0x98, 0xB8, 0x95));
        }

        public Task<ErrorCodes> CheckSumtables(CompanyFinanceYear FinancialYear)
        {
            return CallMethod(FinancialYear, new Guid(0xBD4BA727, 0xD6A7, 0x4CE6, 0xBD, 0x82, 0xA7, 0x29, 0x49, 0xD0, 0xA7, 0x4C));
        }

        public Task<ErrorCodes> EraseAllTransactions(CompanyFinanceYear FinancialYear)
        {
            return CallMethod(FinancialYear, new Guid(0x125AE310, 0xFDA2, 0x430A, 0xA8, 0x4E, 0x46, 0x68, 0xF3, 0x52, 0x5C, 0x88));
        }

        /// <summary>
        /// A null year is allowed here: the company check is skipped and `DateTime.MinValue` is
        /// sent instead of the year's end date.
        /// </summary>
        Task<ErrorCodes> CallMethod(CompanyFinanceYear FinancialYear, Guid Method)
        {
            if (FinancialYear != null)
                CheckCompany(FinancialYear);
            var req = InitCall(Method);
            Streaming.writeSmallDate(FinancialYear != null ? FinancialYear._ToDate : DateTime.MinValue, req);
            return CallErrorCode(req);
        }

        public Task<ErrorCodes> RemovePrimoTransactions(CompanyFinanceYear FinancialYear)
        {
            // Removal reuses the generate request, with null texts, voucher 0 and the remove flag
            // set.
            return GeneratePrimoTransactions(FinancialYear, null, null, 0, null, true);
        }

        public Task<ErrorCodes> GeneratePrimoTransactions(CompanyFinanceYear FinancialYear, string TextBalance, string TextPL, int Voucher, string Numberserie)
        {
            return GeneratePrimoTransactions(FinancialYear, TextBalance, TextPL, Voucher, Numberserie, false);
        }

        /// <summary>
        /// The year is required here: `CheckCompany` runs and `_ToDate` is read without a null
        /// check.
        /// </summary>
        Task<ErrorCodes> GeneratePrimoTransactions(CompanyFinanceYear FinancialYear, string TextBalance, string TextPL, int Voucher, string Numberserie, bool RemovePrimo)
        {
            CheckCompany(FinancialYear);
            var req = InitCall(new Guid(0x1B0FD5D9, 0xEC1E, 0x4F24, 0xBA, 0x8A, 0x7E, 0x12, 0x27, 0x4A, 0x5B, 0x15));
            Streaming.writeSmallDate(FinancialYear._ToDate, req);
            req.write(TextBalance);
            req.write(TextPL);
            req.write(Numberserie);
            req.writeNum(Voucher);
            req.write(RemovePrimo);
            // Sends the current value of the instance field, so a caller must set it before this
            // call.
            req.write(ThisIsConversion);
            return CallErrorCode(req);
        }
    }
}
