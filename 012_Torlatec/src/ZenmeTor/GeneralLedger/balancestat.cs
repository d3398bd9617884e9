/*
 * Supplies the Sum and Account functions that balance expressions evaluate against precomputed
 * ledger totals. BalanceSumContext creates one of each and stores them both in MethodList and in
 * its own fields, so callers can set a dimension filter through SetDimension before evaluation.
 * Each function keeps one SumField key whose Dimensions and SumId are overwritten on each lookup,
 * and amounts come back as debit minus credit, or zero when nothing matches.
 */
using System;
using System.Collections.Generic;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using Torlatec.Script;

namespace ZenmeTor.GeneralLedger
{
    class BalanceSumContext : ExpessionContext
    {
        internal SumMethod SumFunction;
        internal AccountMethod AccountFunction;

        internal BalanceSumContext(Dictionary<SumField, SumField> sums, SQLCache accounts, BalanceHeader[] BalanceLst)
        {
            // The assignments inside the initializer put each method in its field and in
            // MethodList at once, so SetDimension on a field affects the object the evaluator
            // calls.
            MethodList = new UserMethod[] { AccountFunction = new AccountMethod(accounts, BalanceLst), SumFunction = new SumMethod(sums) };
        }
    }

    class SumMethod : UserMethod
    {
        private readonly Dictionary<SumField, SumField> sums;
        /// <summary>
        /// Reused for every lookup, so its Dimensions persist from the last SetDimension call.
        /// </summary>
        SumField key;

        public override string Name { get { return "Sum"; } }

        public SumMethod(Dictionary<SumField, SumField> sums)
        {
            this.sums = sums;
            key = new SumField();
        }

        public void SetDimension(int[] Dimensions)
        {
            key.Dimensions = Dimensions;
        }

        public override long FindToken(string Token)
        {
            return NumberConvert.ToInt(Token);
        }

        public override long Index(long IndexValue)
        {
            return IntValue(IndexValue);
        }

        public override long IntValue(long TokenValue)
        {
            // Example: token 12 with dimensions [3] looks up the sum with SumId 12 and those
            // dimensions; a debit of 500 and a credit of 200 give 300.
            key.SumId = (int)TokenValue;
            if (sums.TryGetValue(key, out var sum))
                return sum._Debit - sum._Credit;
            else
                return 0;
        }
    }

    class AccountMethod : UserMethod
    {
        SQLCache accounts;
        BalanceHeader[] BalanceLst;
        SumField key;

        public override string Name { get { return "Account"; } }

        public AccountMethod(SQLCache accounts, BalanceHeader[] BalanceLst)
        {
            this.accounts = accounts;
            this.BalanceLst = BalanceLst;
            key = new SumField();
        }

        public void SetDimension(int[] Dimensions)
        {
            key.Dimensions = Dimensions;
        }

        public override long FindToken(string Token)
        {
            // Unknown accounts give 0; IntValue later maps the row id back to a cache index.
            var gl = accounts.Get(Token);
            return gl != null ? gl.RowId : 0;
        }

        public override long IntValue(long TokenValue)
        {
            var idx = accounts.GetIndex((int)TokenValue);
            if (idx >= 0)
                return GetSum(idx);
            return 0;
        }

        public override long Index(long IndexValue)
        {
            // The numeric value is converted to a string and looked up as an account key.
            var idx = accounts.GetIndex(NumberConvert.ToString(IndexValue));
            if (idx >= 0)
                return GetSum(idx);
            return 0;
        }

        long GetSum(int Idx)
        {
            // BalanceLst is read at the cache's index, so both must be in the same order.
            // Per-dimension branches take precedence; otherwise the account total stored under
            // SumId 0 is used.
            var account = BalanceLst[Idx];
            if (account.SumOfDimensions != null)
            {
                var acc = account.Account.RowId;
                var dims = key.Dimensions;
                long bal = 0;
                foreach (var branch in account.SumOfDimensions)
                {
                    if (branch.AccountRowId == acc && BalanceHeader.DimensionsEqual(branch.Dimensions, dims))
                        bal += branch._Debit - branch._Credit;
                }
                return bal;
            }

            if (account.SumOfAccounts != null)
            {
                key.SumId = 0;
                if (account.SumOfAccounts.TryGetValue(key, out var sum))
                    return sum._Debit - sum._Credit;
            }

            return 0;
        }
    }
}
