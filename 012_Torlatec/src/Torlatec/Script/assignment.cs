/*
 * Script expressions that assign to a variable or an array element and yield a value.
 * baseAssignment turns the parsed operator into a direction and prints the statement back.
 * assignment changes the expressionLocals it targets directly. ArrayAssignment passes the change
 * to the local's Set*Value methods and copies the answer into a result local. Every value method
 * performs the assignment again, so reading two values from one node applies it twice.
 */
using System;
using System.Text;

namespace Torlatec.Script
{
    /// <summary>
    /// Common part of the assignments: direction is 0 for =, 1 for += and ++, -1 for -= and --;
    /// a null right side is ++ or --, where PreOperator tells ++x from x++.
    /// </summary>
    public class baseAssignment
    {
        protected readonly expressionLocals left;
        protected readonly expression right;
        protected readonly int direction;
        protected readonly bool PreOperator;

        public baseAssignment(expressionLocals left, expression right, Operator opr, bool PreOperator)
        {
            this.left = left;
            this.right = right;
            this.PreOperator = PreOperator;
            // Only ADD and SUB give a step; every other operator gives 0 and is treated as plain
            // =.
            direction = opr == Operator.ADD ? 1 : opr == Operator.SUB ? -1 : 0;
        }

        public ValueType expType { get { return left.type; } }

        protected StringBuilder toString(StringBuilder s, int space)
        {
            // With no right side only ++ or -- can be meant, and PreOperator decides whether the
            // operator goes before or after the name.
            var op = direction == 1 ? "++" : "--";
            if (right == null)
                return expressionFormat.Append(s, PreOperator ? op + left.Name : left.Name + op, space);
            expressionFormat.Append(s, left.Name, space).Append(direction == 0 ? " = " : direction == 1 ? " += " : " -= ");
            return right.ToString(s, 0);
        }

        /// <summary>
        /// Truth follows the type: a non-zero number, a non-empty string, or any date other than
        /// DateTime.MinValue.
        /// </summary>
        internal static bool IsTrue(expressionLocals l)
        {
            switch (l.type)
            {
                case ValueType.Int: return l.intValue != 0;
                case ValueType.Double: return l.DblValue != 0d;
                case ValueType.String: return !string.IsNullOrEmpty(l.strValue);
                default: return l.dateValue != DateTime.MinValue;
            }
        }
    }

    /// <summary>
    /// Assignment to a script variable. x++ and x-- give the value before the change, every other
    /// form the value after it; on a string += appends, on a date the right side is seconds.
    /// </summary>
    public class assignment : baseAssignment, expression
    {
        /// <summary>
        /// Snapshot of the value before a postfix ++ or --. It exists only for x++ and x--, and its
        /// presence is what makes Run return the old value.
        /// </summary>
        readonly expressionLocals old;

        public assignment(expressionLocals left, expression right, Operator opr, bool PreOperator) : base(left, right, opr, PreOperator)
        {
            if (right == null && !PreOperator)
                old = new expressionLocals(null, left.type);
        }

        expressionLocals Run()
        {
            var l = left;
            if (old != null)
            {
                // Only the int, double and date values are copied into the snapshot.
                old.intValue = l.intValue; old.DblValue = l.DblValue; old.dateValue = l.dateValue;
            }
            switch (l.type)
            {
                case ValueType.Int:
                    // With no right side the step is 1 times direction. E.g. with x = 5, x -= 2
                    // gives 5 + (-1) * 2 = 3, and x++ sets 6 but returns the snapshot 5.
                    var i = right == null ? 1 : right.IntValue();
                    l.intValue = direction == 0 ? i : l.intValue + direction * i;
                    break;
                case ValueType.Double:
                    var d = right == null ? 1d : right.Value();
                    l.DblValue = direction == 0 ? d : l.DblValue + direction * d;
                    break;
                case ValueType.String:
                    var s = right?.sValue();
                    // For += the right side's string is appended to the current value.
                    l.strValue = direction == 0 ? s : l.strValue + s;
                    break;
                case ValueType.Date:
                    // Plain = takes the right side's date. += and -= move the date by the right
                    // side's numeric value in seconds, and ++ or -- move it by one second.
                    l.dateValue = direction == 0 ? right.dValue() : l.dateValue.AddSeconds(direction * (right == null ? 1d : right.Value()));
                    break;
            }
            // Postfix forms return the snapshot, and all others return the variable itself.
            return old ?? l;
        }

        public bool Evaluate() { return IsTrue(Run()); }
        public long IntValue() { return Run().IntValue(); }
        public double Value() { return Run().Value(); }
        public string sValue() { return Run().sValue(); }
        public DateTime dValue() { return Run().dValue(); }
        public StringBuilder ToString(StringBuilder s, int space) { return toString(s, space); }
    }

    /// <summary>
    /// Assignment to an element of a script array, through the Set*Value methods of the local.
    /// </summary>
    public class ArrayAssignment : baseAssignment, expression
    {
        readonly expression index;
        readonly expressionLocals result;

        public ArrayAssignment(expressionLocals left, expression index, expression right, Operator opr, bool PreOperator) : base(left, right, opr, PreOperator)
        {
            this.index = index;
            // One result local is reused by every run, so the object that Run returns is
            // overwritten by the next evaluation.
            result = new expressionLocals(null, left.type);
        }

        expressionLocals Run()
        {
            // The index is evaluated again on each run, before the element is changed.
            var i = index.IntValue();
            // Set*Value gives the value before a ++ or --, so ++a[i] adds the step again.
            var step = right == null && PreOperator ? direction : 0;
            switch (left.type)
            {
                // E.g. with a[i] = 4, ++a[i] gets 4 back and adds step 1 to yield 5, while a[i]++
                // keeps step 0 and yields 4. Strings and dates get no step correction.
                case ValueType.Int: result.intValue = left.SetIValue(i, direction, right) + step; break;
                case ValueType.Double: result.DblValue = left.SetAValue(i, direction, right) + step; break;
                case ValueType.String: result.strValue = left.SetsAValue(i, direction, right); break;
                case ValueType.Date: result.dateValue = left.SetdAValue(i, direction, right); break;
            }
            return result;
        }

        public bool Evaluate() { return IsTrue(Run()); }
        public long IntValue() { return Run().IntValue(); }
        public double Value() { return Run().Value(); }
        public string sValue() { return Run().sValue(); }
        public DateTime dValue() { return Run().dValue(); }

        public StringBuilder ToString(StringBuilder s, int space)
        {
            expressionFormat.Append(s, left.Name, space).Append('[');
            index.ToString(s, 0).Append(']');
            // Without a right side the operator is appended after the closing bracket.
            if (right == null)
                return s.Append(direction == 1 ? "++" : "--");
            s.Append(direction == 0 ? " = " : direction == 1 ? " += " : " -= ");
            return right.ToString(s, 0);
        }
    }
}
