/*
 * Works out derived balances for general-ledger accounts and makes them available to the script
 * expression engine. AccountSumContext.Update walks the cached accounts in three ordered passes.
 * First it adds posting-account balances into numbered sum slots. Next it recomputes sum accounts
 * from the SumInfo filter. Last it evaluates calculation-expression accounts. AccountMethod and
 * SumMethod are the functions an expression can call; they read the account cache and the slot
 * table through the shared context, whose CurIndex picks the current or the previous balance.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Script;
using Torlatec.ClientTools.DataModel;
using NC = Torlatec.Common.Utility.NumberConvert;

namespace Torlatec.DataModel
{
    public class AccountSumContext : ExpessionContext
    {
        /// <summary>
        /// Assigned by Update. AccountMethod looks accounts up here, so expressions can only be
        /// evaluated once Update has supplied a cache.
        /// </summary>
        internal SQLCache accounts;

        public AccountSumContext() : base()
        {
            // Update relies on this order, because it casts MethodList[1] to SumMethod. Each slot
            // holds two values: index 0 is the current balance and index 1 the previous one,
            // matching the CurIndex values set during evaluation.
            MethodList = new UserMethod[] { new AccountMethod(this), new SumMethod(this, 2) };
        }

        public void Update(SQLCache accounts)
        {
            this.accounts = accounts;
            var accountList = (GLAccount[])accounts.GetKeyStrRecords;

            // clear all sums !
            var SumExp = (SumMethod)MethodList[1];
            // Existing slots are zeroed in place rather than removed, so a slot that nothing fills
            // on this run reads as 0.
            SumExp.ClearSum();
            // One scratch array serves every AddSum call. Reusing it works because AddSum adds the
            // elements into the slot's own array and keeps no reference to this one.
            var arr2 = new long[2];

            for (int i = 0; i < accountList.Length; i++)
            {
                var acc = accountList[i];
                // First pass: an account contributes its raw balances only if it names a slot (a
                // SaveTotalInIndex of 0 means none) and its type ranks above
                // CalculationExpression.
                if (acc != null && acc.SaveTotalInIndex != 0 && acc.AccountTypeEnum > GLAccountTypes.CalculationExpression)
                {
                    arr2[0] = acc._CurBalance;
                    arr2[1] = acc._PrevBalance;
                    SumExp.AddSum(acc.SaveTotalInIndex, arr2);
                }
            }

            for (int i = 0; i < accountList.Length; i++)
            {
                var acc = accountList[i];
                // Second pass: a sum account's balances are rebuilt from the accounts its filter
                // matches and then added to its own slot. Type value 0 is handled like Sum.
                if (acc?.SumInfo != null)
                {
                    if (acc.AccountTypeEnum == GLAccountTypes.Sum || (byte)acc.AccountTypeEnum == 0)
                    {
                        var Accounts = AccountSum.Generate(acc.SumInfo);
                        if (Accounts != null)
                        {
                            long CurBalance = 0;
                            long PrevBalance = 0;
                            // Every account ranked above CalculationExpression is tested, whatever
                            // its position in the list. Example: a filter for 1000..1999 with 1100
                            // (cur 300, prev 200) and 1200 (cur 50, prev 0) gives CurBalance 350
                            // and PrevBalance 200.
                            for (int n = 0; n < accountList.Length; n++)
                            {
                                var checkAcc = accountList[n];
                                if (checkAcc != null && checkAcc.AccountTypeEnum > GLAccountTypes.CalculationExpression)
                                {
                                    if (AccountSum.IsIncluded(Accounts, checkAcc.AccountNumber))
                                    {
                                        CurBalance += checkAcc._CurBalance;
                                        PrevBalance += checkAcc._PrevBalance;
                                    }
                                }
                            }
                            if (acc._CurBalance != CurBalance) 
                                acc._CurBalance = CurBalance;
                            if (acc._PrevBalance != PrevBalance)
                                acc._PrevBalance = PrevBalance;
                            if (acc.SaveTotalInIndex != 0)
                            {
                                arr2[0] = CurBalance;
                                arr2[1] = PrevBalance;
                                SumExp.AddSum(acc.SaveTotalInIndex, arr2);
                            }
                        }
                    }
                }
            }

            // Third pass, which runs only after the posting and sum totals are in the slots.
            // SumInfo is parsed against this context, so the expression can call Account and Sum.
            var parser = new parser(this);
            for (int i = 0; i < accountList.Length; i++)
            {
                var acc = accountList[i];
                if (acc != null)
                {
                    if (acc.AccountTypeEnum == GLAccountTypes.CalculationExpression)
                    {
                        long CurBalance, PrevBalance;
                        var exp = parser.parse(acc.SumInfo, Torlatec.Script.ValueType.Double);
                        if (exp != null)
                        {
                            // The same parsed expression is evaluated twice. Setting CurIndex
                            // before each call makes every Account and Sum lookup return the
                            // current (0) or previous (1) value.
                            CurIndex = 0; CurBalance = NC.ToLong(exp.Value());
                            CurIndex = 1; PrevBalance = NC.ToLong(exp.Value());
                        }
                        else
                            CurBalance = PrevBalance = 0;
                        if (acc._CurBalance != CurBalance)
                            acc._CurBalance = CurBalance;
                        if (acc._PrevBalance != PrevBalance)
                            acc._PrevBalance = PrevBalance;
                        // Results enter the slots as this loop proceeds. A Sum in an expression
                        // therefore sees totals from calculation accounts that come earlier in the
                        // list, but not from later ones.
                        if (acc.SaveTotalInIndex != 0)
                        {
                            arr2[0] = CurBalance;
                            arr2[1] = PrevBalance;
                            SumExp.AddSum(acc.SaveTotalInIndex, arr2);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Script function Account: the token resolves to the account's RowId, and the value is that
    /// account's current or previous balance, chosen by CurIndex.
    /// </summary>
    class AccountMethod : UserMethod
    {
        readonly AccountSumContext AccExp;

        public override string Name { get { return "Account"; } }
        public AccountMethod(AccountSumContext AccExp)
        {
            this.AccExp = AccExp;
        }
        public override long FindToken(string Token)
        {
            var rec = AccExp.accounts.Get(Token);
            return (rec != null) ? rec.RowId : 0;
        }
        public override long IntValue(long TokenValue)
        {
            var bal = AccExp.CurIndex == 0;
            var acc = (GLAccount)AccExp.accounts.Get((int)TokenValue);
            if (acc == null)
                return 0;
            if (!bal)
                return acc._PrevBalance;
            return acc._CurBalance;
        }
        public override long Index(long IndexValue)
        {
            var bal = AccExp.CurIndex == 0;
            // The numeric argument is turned back into text with NC.ToString and used as the
            // account key, not as a row id.
            var acc = (GLAccount)AccExp.accounts.Get(NC.ToString(IndexValue));
            if (acc == null)
                return 0;

            if (!bal)
                return acc._PrevBalance;
            return acc._CurBalance;
        }
    }

    /// <summary>
    /// Script function Sum: numbered slots, each holding SumSize running totals, filled by AddSum
    /// and read back at CurIndex.
    /// </summary>
    public class SumMethod : UserMethod
    {
        readonly Dictionary<int, long[]> sums;
        readonly ExpessionContext AccExp;
        readonly int SumSize;

        public override string Name { get { return "Sum"; } }
        public SumMethod(ExpessionContext AccExp, int SumSize) : base()
        {
            sums = new Dictionary<int, long[]>();
            this.AccExp = AccExp;
            this.SumSize = SumSize;
        }

        public void ClearSum()
        {
            var Size = SumSize;
            foreach (var Data in sums.Values)
                Array.Clear(Data, 0, Size);
        }

        public override long FindToken(string Token)
        {
            // The token is the slot number itself, so Sum(5) reads slot 5.
            return NC.ToInt(Token);
        }

        /// <summary>
        /// A missing slot is created zeroed and then added into element by element. Values needs at
        /// least SumSize entries. Example: slot 3 holding [100, 50] plus [20, 5] becomes [120, 55].
        /// </summary>
        public void AddSum(int SumId, long[] Values)
        {
            if (!sums.TryGetValue(SumId, out var SumData))
            {
                SumData = new long[SumSize];
                sums.Add(SumId, SumData);
            }
            var i = SumSize;
            while (--i >= 0)
                SumData[i] += Values[i];
        }

        public override long Index(long IndexValue)
        {
            return IntValue(IndexValue);
        }

        public override long IntValue(long TokenValue)
        {
            if (sums.TryGetValue((int)TokenValue, out var val))
                return val[AccExp.CurIndex];
            return 0;
        }
    }

    public static class AccountSum
    {
        public static PropValuePair Generate(GLAccount acc)
        {
            return Generate(acc.SumInfo);
        }
        public static PropValuePair Generate(string SumInfo)
        {
            // A null SumInfo gives null, and Update then leaves that account's balances untouched.
            if (SumInfo != null)
                return PropValuePair.GenereteWhereElements("Account", typeof(string), SumInfo);
            return null;
        }
        public static bool IsIncluded(PropValuePair Accounts, string Account)
        {
            var val = false;
            // Terms are OR-ed. Account numbers are compared as text with culture-aware,
            // case-insensitive comparison, except for Contains. Ranges therefore follow string
            // order, so "15" lies between "1000" and "1999".
            foreach (var or in Accounts.OrList)
            {
                switch (or.Opr)
                {
                    case CompareOperator.Equal:
                        val = string.Equals(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case CompareOperator.NotEqual:
                        val = !string.Equals(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case CompareOperator.GreaterThan:
                        val = string.Compare(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase) > 0;
                        break;
                    case CompareOperator.GreaterThanOrEqual:
                        val = string.Compare(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase) >= 0;
                        break;
                    case CompareOperator.LessThan:
                        val = string.Compare(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase) < 0;
                        break;
                    case CompareOperator.LessThanOrEqual:
                        val = string.Compare(Account, or.Value, System.StringComparison.CurrentCultureIgnoreCase) <= 0;
                        break;
                    case CompareOperator.StartsWith:
                        val = Account.StartsWith(or.Value, System.StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case CompareOperator.EndsWith:
                        val = Account.EndsWith(or.Value, System.StringComparison.CurrentCultureIgnoreCase);
                        break;
                    case CompareOperator.Contains:
                        val = Account.Contains(or.Value);
                        break;
                    default:
                        val = false;
                        break;
                }
                // A SecundaryValue makes the term a range. The primary test is the lower bound,
                // and the account must also be at most SecundaryValue, or above it when IsNot is
                // set. Example: GreaterThanOrEqual 1000 with SecundaryValue 1999 includes 1500 but
                // not 2000.
                if (val)
                {
                    if (or.SecundaryValue == null)
                        return true;
                    if (or.IsNot)
                        val = string.Compare(Account, or.SecundaryValue, System.StringComparison.CurrentCultureIgnoreCase) > 0;
                    else
                        val = string.Compare(Account, or.SecundaryValue, System.StringComparison.CurrentCultureIgnoreCase) <= 0;
                    if (val)
                        return true;
                }
            }
            // Reaching this point, val is false: each term either returned true or left val false,
            // and an empty OR list never sets it.
            return val;
        }
    }
}
