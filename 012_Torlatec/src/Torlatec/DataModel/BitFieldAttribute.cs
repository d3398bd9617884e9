/*
 * Attribute holding a property name, bit value and reverse-logic flag; no behaviour.
 */
using System;

namespace Torlatec.DataModel
{
    public class BitFieldAttribute : Attribute
    {
        public string PropName { get; set; }
        public int BitValue { get; set; }
        public bool ReverseLogic { get; set; }
    }
}
