/*
 * Totals general ledger balances and compares dimension vectors. BalanceHeader holds an account
 * and its per-dimension balance rows. Its DimensionsEqual helpers treat a null vector as five zero
 * dimensions. SumField builds on them so that a SumId together with its dimensions can key the
 * SumOfAccounts dictionary.
 */
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.GeneralLedger
{
    public class BalanceHeader
    {
        public GLAccount Account;
        public List<FinancialBalance> SumOfDimensions;
        internal Dictionary<SumField, SumField> SumOfAccounts;

        /// <summary>
        /// Returns the net balance as the sum of debit minus credit over every row, and 0 when the
        /// list is null. For rows (100, 30) and (0, 50) the result is 70 - 50 = 20.
        /// </summary>
        public long SumAll()
        {
            long tot = 0;
            if (SumOfDimensions != null)
            {
                foreach (var row in SumOfDimensions)
                    tot += row._Debit - row._Credit;
            }
            return tot;
        }

        /// <summary>
        /// Bit d of DimUsed selects dimension d among the first five, so DimUsed 5 (binary 101)
        /// compares only dimensions 0 and 2. A non-null array needs at least five entries. When
        /// only one side is null, the other counts as equal only if every selected dimension is 0.
        /// </summary>
        public static bool DimensionsEqual(int[] x, int[] y, int DimUsed)
        {
            if (x != null && y != null)
            {
                for (int d = 0; d < 5; d++)
                {
                    if ((DimUsed & (1 << d)) != 0)
                    {
                        if (x[d] != y[d])
                            return false;
                    }
                }
                return true;
            }
            if (x == null && y == null)
                return true;

            var notNullDim = x != null ? x : y;
            for (int d = 0; d < 5; d++)
            {
                if ((DimUsed & (1 << d)) != 0)
                {
                    if (notNullDim[d] != 0)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works like the masked overload, but all five dimensions are compared.
        /// </summary>
        public static bool DimensionsEqual(int[] x, int[] y)
        {
            if (x != null && y != null)
            {
                for (int d = 0; d < 5; d++)
                {
                    if (x[d] != y[d])
                        return false;
                }
                return true;
            }
            if (x == null && y == null)
                return true;

            var notNullDim = x != null ? x : y;
            for (int d = 0; d < 5; d++)
            {
                if (notNullDim[d] != 0)
                    return false;
            }
            return true;
        }
    }

    class SumField
    {
        internal int ProcessedBy;
        internal long _Debit;
        internal long _Credit;
        internal int SumId;
        internal int[] Dimensions;

        public override bool Equals(object obj)
        {
            var other = obj as SumField;
            if (other.SumId != SumId)
                return false;
            return BalanceHeader.DimensionsEqual(Dimensions, other.Dimensions);
        }
        /// <summary>
        /// The hash uses only SumId, so fields with the same SumId but different dimensions share a
        /// bucket and Equals tells them apart. It also keeps a null vector and an all-zero vector,
        /// which Equals treats as equal, in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return SumId;
        }
    }
}
