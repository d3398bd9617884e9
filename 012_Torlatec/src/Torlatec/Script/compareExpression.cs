/*
 * Evaluates one binary node of the script expression tree: comparisons, arithmetic, and the
 * logical AND, OR and XOR. The constructor fixes a single result type from the two operands. Each
 * public accessor (IntValue, Value, sValue, dValue) dispatches on that type to a private worker
 * that computes in the result type, then converts to the type asked for. Evaluate gives the
 * boolean view: comparisons compare, arithmetic counts as true when its result is nonzero or
 * non-empty, and logical operators recurse into both sides. ToString writes the node back as
 * source text and brackets child nodes whose operator differs.
 */
using System;
using System.Text;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    public class compareExpression : expression {
		private readonly expression left, right;
		private readonly Operator opr;
		/// <summary>
		/// Result type is chosen once in the constructor, and every accessor switches on it.
		/// </summary>
		private ValueType type;

		/// <summary>
		/// Walks the tree to tell whether a node only produces values. Assignments, if/else, while
		/// loops and array assignments disqualify it, and a nested compareExpression qualifies only
		/// if both of its sides do.
		/// </summary>
		private static bool isCompare(expression ex) {
			if (ex is assignment || ex is IfElseExpression || ex is WhileExpression || ex is ArrayAssignment)
				return false;
			if (ex is compareExpression && !((compareExpression)ex).isCompare())
				return false;
			return true;
		}
		public ValueType expType { get { return type; } }

		public bool isCompare() {
			return isCompare(left) && isCompare(right);
		}

		public compareExpression(expression left, expression right, Operator opr) {
			// Type rules by example: Date - Date gives Int (seconds apart), and Int with Double
			// gives Double. Any other mix, such as String + Int, takes the left type, and equal
			// types keep that type.
			if (left.expType == right.expType) {
                if (left.expType == ValueType.Date && opr == Operator.SUB)
                    type = ValueType.Int;
                else
                    type = right.expType;
            } else if ((left.expType == ValueType.Int && right.expType == ValueType.Double) || (left.expType == ValueType.Double && right.expType == ValueType.Int))
                type = ValueType.Double;
            else
                type = left.expType;
            this.left = left;
            this.right = right;
            this.opr = opr;
		}

		public bool Evaluate() {
			// Comparison and arithmetic operators are handled here because they sort at or after
			// EQ in Operator. AND, OR and XOR are reached below only when they sort before it.
			if (opr >= Operator.EQ) {
				switch (type) {
					case ValueType.Int:
						var left = this.left.IntValue();
						var right = this.right.IntValue();
						switch (opr) {
							case Operator.EQ: return left == right;
							case Operator.GT: return left > right;
							case Operator.GE: return left >= right;
							case Operator.LT: return left < right;
							case Operator.LE: return left <= right;
							case Operator.NE: return left != right;
							// Arithmetic operators count as true when their result is nonzero, so
							// 3 - 3 gives false.
							case Operator.ADD: return 0 != (left + right);
							case Operator.SUB: return 0 != (left - right);
							case Operator.MULT: return 0 != (left * right);
							// DIV is true when both sides are nonzero, without dividing. MODULUS
							// checks the divisor first, so left % 0 is never computed.
							case Operator.DIV: return 0 != left && 0 != right;
                            case Operator.MODULUS: return 0 != right && 0 != left % right;
                            default: return false;
						}
					case ValueType.Double:
						var dleft = this.left.Value();
						var dright = this.right.Value();
						switch (opr) {
							case Operator.EQ: return dleft == dright;
							case Operator.GT: return dleft > dright;
							case Operator.GE: return dleft >= dright;
							case Operator.LT: return dleft < dright;
							case Operator.LE: return dleft <= dright;
							case Operator.NE: return dleft != dright;
							case Operator.ADD: return 0 != (dleft + dright);
							case Operator.SUB: return 0 != (dleft - dright);
							case Operator.MULT: return 0 != (dleft * dright);
							case Operator.DIV: return !(0 == dleft || 0 == dright);
                            case Operator.MODULUS: return !(0 == dright || 0 == dleft % dright);
                            default: return false;
						}
					case ValueType.String:
						var left_string = this.left.sValue();
						var right_string = this.right.sValue();
                        // Strings compare with the current culture, ignoring case, so "abc" EQ
                        // "ABC" is true. Of the arithmetic operators only ADD applies, and it is
                        // true when either side is non-empty.
                        int compare = string.Compare(left_string, right_string, StringComparison.CurrentCultureIgnoreCase);
						switch (opr) {
							case Operator.EQ: return compare == 0;
							case Operator.GT: return compare > 0;
							case Operator.GE: return compare >= 0;
							case Operator.LT: return compare < 0;
							case Operator.LE: return compare <= 0;
							case Operator.NE: return compare != 0;
							case Operator.ADD: return !string.IsNullOrEmpty(left_string) || !string.IsNullOrEmpty(right_string);
							default: return false;
						}
					// Date, and any type not listed above, lands here and compares as DateTime
					// values.
					default:
						var dateLeft = this.left.dValue();
						var dateRight = this.right.dValue();
						switch(opr) {
							case Operator.EQ: return dateLeft == dateRight;
							case Operator.GT: return dateLeft > dateRight;
							case Operator.GE: return dateLeft >= dateRight;
							case Operator.LT: return dateLeft < dateRight;
							case Operator.LE: return dateLeft <= dateRight;
							case Operator.NE: return dateLeft != dateRight;
							case Operator.ADD: return dateLeft != DateTime.MinValue || dateRight != DateTime.MinValue;
							default: return false;
						}
				}
            }
            // AND and OR short-circuit, so the right side may not run; XOR always evaluates both
            // sides.
            if (opr == Operator.AND)
                return left.Evaluate() && right.Evaluate();
            else if (opr == Operator.OR)
                return left.Evaluate() || right.Evaluate();
            else if (opr == Operator.XOR)
                return left.Evaluate() ^ right.Evaluate();
            return false;
		}

        /// <summary>
        /// Public accessors convert from the node's own result type. For a String node the
        /// concatenated text is parsed, and a Date node yields seconds since 1900-01-01.
        /// </summary>
        public long IntValue() {
            switch (type) {
                case ValueType.Double:
                    return (long)value();
                case ValueType.Int:
                    return intValue();
                case ValueType.String:
                    return NumberConvert.ToInt(svalue());
                case ValueType.Date:
                    return expressionLocals.Date2Long(dvalue());
            }
            return 0;
        }

        public double Value() {
            switch (type) {
                case ValueType.Double:
                    return value();
                case ValueType.Int:
                    return intValue();
                case ValueType.String:
                    return NumberConvert.ToDouble(svalue());
                case ValueType.Date:
                    return expressionLocals.Date2Long(dvalue());
            }
            return 0;
        }

        public string sValue() {
            switch (type) {
                case ValueType.Double:
                    return Convert.ToString(value());
                case ValueType.Int:
                    return NumberConvert.ToString(intValue());
                case ValueType.String:
                    return svalue();
                case ValueType.Date:
                    return Convert.ToString(dvalue());
            }
            return null;
        }

        public DateTime dValue() {
            switch (type) {
                case ValueType.Double:
                case ValueType.Int:
                    // Double and Int nodes both go through intValue, so a fractional Double result
                    // is truncated before it becomes seconds after 1900-01-01.
                    return expressionLocals.Long2Date(intValue());
                case ValueType.String:
                    return NumberConvert.ToDate(svalue());
                case ValueType.Date:
                    return dvalue();
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Integer worker: arithmetic on the operands' IntValues, with division or modulus by zero
        /// giving 0. For example, 7 / 2 is 3 and 7 % 0 is 0. Any other operator yields 1 or 0 from
        /// Evaluate.
        /// </summary>
        long intValue() {
            switch (opr) {
                case Operator.ADD:
                    return left.IntValue() + right.IntValue();
                case Operator.SUB:
                    // A Date on the left turns subtraction into whole seconds between the two
                    // dates; one day apart gives 86400.
                    if (left.expType == ValueType.Date)
                        return (long) (left.dValue() - right.dValue()).TotalSeconds;
                    return left.IntValue() - right.IntValue();
                case Operator.MULT:
                    return left.IntValue() * right.IntValue();
                case Operator.DIV: {
                    var div = right.IntValue();
                    if (0 == div)
                        return 0;
                    return left.IntValue() / div;
                }
                case Operator.MODULUS: {
                        var div = right.IntValue();
                        if (0 == div)
                            return 0;
                        return left.IntValue() % div;
                    }
            }
            return Evaluate() ? 1 : 0;
        }

        /// <summary>
        /// Floating-point worker that mirrors intValue. A zero divisor gives 0 for DIV and MODULUS,
        /// and comparison operators give 1 or 0.
        /// </summary>
        double value() {
            switch (opr) {
                case Operator.ADD:
                    return left.Value() + right.Value();
                case Operator.SUB:
                    if (left.expType == ValueType.Date)
                        return (left.dValue() - right.dValue()).TotalSeconds;
                    return left.Value() - right.Value();
                case Operator.MULT:
                    return left.Value() * right.Value();
                case Operator.DIV: {
                    var div = right.Value();
                    var left1 = left.Value();
                    var val = div != 0d ? left1 / div : 0d;
                    return val != Double.NaN ? val : 0d;
                }
                case Operator.MODULUS: {
                        var div = right.Value();
                        if (0d == div)
                            return 0d;
                        return left.Value() % div;
                    }
                default:
                    if (!Evaluate())
                        return 0;
                    return 1;
            }
        }

        /// <summary>
        /// ADD concatenates the operands' text, so "ab" + "cd" gives "abcd". Other operators give
        /// "1" when true and null when false.
        /// </summary>
        string svalue() {
            if (opr == Operator.ADD)
                return left.sValue() + right.sValue();
            if (!Evaluate())
                return null;
            return "1";
        }

        DateTime dvalue() {
            // ADD and SUB shift the left date by the right operand read as seconds. A
            // date-minus-date difference is expressed as that many seconds after
            // DateTime.MinValue. Any exception, such as AddSeconds leaving the DateTime range,
            // makes the result DateTime.MinValue.
            try {
                switch (opr) {
                    case Operator.ADD:
                        return left.dValue().AddSeconds(right.Value());
                    case Operator.SUB:
                        if (left.expType == ValueType.Date && right.expType == ValueType.Date)
                            return DateTime.MinValue.AddSeconds((left.dValue() - right.dValue()).TotalSeconds);
                        return left.dValue().AddSeconds(-right.Value());
                    default:
                        // A comparison gives the current UTC time when true and DateTime.MinValue
                        // when false.
                        if (Evaluate())
                            return DateTime.UtcNow;
                        return DateTime.MinValue;
                }
            }
            catch {
                return DateTime.MinValue; ;
            }
        }

        /// <summary>
        /// A child compareExpression is wrapped in parentheses only when its operator differs from
        /// this node's. So (a + b) * c prints with brackets, while a left-nested a + b + c prints
        /// flat.
        /// </summary>
        public StringBuilder ToString(StringBuilder s, int space) {
			var brackets = false;
			if (left.GetType() == typeof(compareExpression))
				brackets = !(((compareExpression)left).opr == opr);
			if (brackets) s.Append('(');
			left.ToString(s, 0);
			if (brackets) s.Append(')');

			// parser.oprStr is indexed by the operator's enum value, so its order must match
			// Operator.
			s.Append(' ').Append(parser.oprStr[(int)opr]).Append(' ');

			brackets = false;
			if (right.GetType() == typeof(compareExpression))
				brackets = !(((compareExpression)right).opr == opr);
			if (brackets) s.Append('(');
			right.ToString(s, 0);
			if (brackets) s.Append(')');
			return s;
		}

    }
}
