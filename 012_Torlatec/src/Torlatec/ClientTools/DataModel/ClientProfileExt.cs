/*
 * Presents stored inventory profile amounts as decimal values, and orders inventory profiles by
 * item, then variant and then warehouse. StorageProfileClient reads the inherited _Amount array.
 * It scales each slot down by 10000 and returns 0 for any slot the array does not reach.
 * InvStorageProfileCompare offers the same ordering through both the generic and the non-generic
 * comparer interfaces, so it works with typed and untyped sort calls alike.
 */
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    public class StorageProfileClient : InvStorageProfile
    {
        /// <summary>
        /// Each AmountN reads slot N of _Amount and divides it by 10000, so a stored 125000 reads
        /// as 12.5. A short array yields 0 rather than throwing: with three stored amounts, Amount3
        /// to Amount9 all return 0.
        /// </summary>
        public double Amount0 { get { return _Amount.Length == 0 ? 0 : _Amount[0] / 10000d; } }
        public double Amount1 { get { return _Amount.Length <= 1 ? 0 : _Amount[1] / 10000d; } }
        public double Amount2 { get { return _Amount.Length <= 2 ? 0 : _Amount[2] / 10000d; } }
        public double Amount3 { get { return _Amount.Length <= 3 ? 0 : _Amount[3] / 10000d; } }
        public double Amount4 { get { return _Amount.Length <= 4 ? 0 : _Amount[4] / 10000d; } }
        public double Amount5 { get { return _Amount.Length <= 5 ? 0 : _Amount[5] / 10000d; } }

        public double Amount6 { get { return _Amount.Length <= 6 ? 0 : _Amount[6] / 10000d; } }
        public double Amount7 { get { return _Amount.Length <= 7 ? 0 : _Amount[7] / 10000d; } }
        public double Amount8 { get { return _Amount.Length <= 8 ? 0 : _Amount[8] / 10000d; } }
        public double Amount9 { get { return _Amount.Length <= 9 ? 0 : _Amount[9] / 10000d; } }

    }

    public class InvStorageProfileCompare : IComparer<InvStorageProfile>, System.Collections.IComparer
    {
        public int Compare(InvStorageProfile x, InvStorageProfile y)
        {
            // Sort keys go from most to least significant: item, Variant1 to Variant5, then
            // warehouse. A later key is consulted only while every earlier key ties.
            // string.Compare is culture-sensitive and places a null before any non-null string, so
            // profiles without a variant sort ahead of those with one.
            int comp = string.Compare(x._Item, y._Item);
            if (comp == 0)
            {
                comp = string.Compare(x._Variant1, y._Variant1);
                if (comp == 0)
                {
                    comp = string.Compare(x._Variant2, y._Variant2);
                    if (comp == 0)
                    {
                        comp = string.Compare(x._Variant3, y._Variant3);
                        if (comp == 0)
                        {
                            comp = string.Compare(x._Variant4, y._Variant4);
                            if (comp == 0)
                            {
                                comp = string.Compare(x._Variant5, y._Variant5);
                                if (comp == 0)
                                    comp = string.Compare(x._Warehouse, y._Warehouse);
                            }
                        }
                    }
                }
            }
            return comp;
        }
        public int Compare(object x, object y)
        {
            // Casting here lets non-generic sorters use the typed comparison. An argument that is
            // not an InvStorageProfile throws InvalidCastException.
            return Compare((InvStorageProfile)x, (InvStorageProfile)y);
        }
    }
}
