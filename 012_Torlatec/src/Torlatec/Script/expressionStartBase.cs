/*
 * Wraps the top-level expression of a script body together with its Jump state and a declared
 * result type. Each entry point first clears the loop count and break flag on the Jump, so a break
 * left from an earlier run is not seen, then evaluates the expression. If the expression leaves
 * DoBreak set, the result comes from the Jump instead. A return yields the returned value, a
 * continue yields a truthy value (true, 1, "1" or the current UTC time), and any other break
 * yields a false or empty value.
 */
using System;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    public class expressionStartBase
    {
        internal readonly expression ex;
        internal readonly Jump codeJump;
        /// <summary>
        /// Declared return type, which may differ from ex.expType; in Evaluate it decides how a
        /// returned value becomes a boolean.
        /// </summary>
        protected readonly ValueType type;

        public expressionStartBase(expression ex, Jump codeJump, ValueType type)
        {
            this.ex = ex;
            this.codeJump = codeJump;
            this.type = type;
        }

        public void Run() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            // Run switches on the expression's own type rather than the declared type and discards
            // the result, so only side effects matter.
            switch (ex.expType) {
                case ValueType.Int: ex.IntValue(); break;
                case ValueType.Double: ex.Value(); break;
                case ValueType.String: ex.sValue(); break;
                case ValueType.Date: ex.dValue(); break;
            }
        }

        public ValueType expType { get { return type; } }

        public bool Evaluate() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            var res = ex.Evaluate();
            if (codeJump.DoBreak) {
                if (codeJump.breakType == JumpType.Return) {
                    // A return becomes a boolean according to the declared type: nonzero numbers,
                    // non-empty strings and dates other than MinValue are true. A type outside the
                    // four falls through to the expression's own result.
                    switch (type) {
                        case ValueType.Int: return codeJump.intValue != 0;
                        case ValueType.Double: return codeJump.DblValue != 0d;
                        case ValueType.String: return !string.IsNullOrEmpty(codeJump.strValue);
                        case ValueType.Date: return codeJump.dateValue != DateTime.MinValue;
                    }
                }
                else if (codeJump.breakType == JumpType.Continue)
                    return true;
                else
                    return false;
            }
            return res;
        }

        public long IntValue() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            var iex = ex.IntValue();
            if (codeJump.DoBreak) {
                if (codeJump.breakType == JumpType.Return)
                    return codeJump.IntValue();
                else if (codeJump.breakType == JumpType.Continue)
                    return 1;
                return 0;
            }
            return iex;
        }

        public double Value() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            var res = ex.Value();
            if (codeJump.DoBreak) {
                if (codeJump.breakType == JumpType.Return)
                    return codeJump.Value();
                else if (codeJump.breakType == JumpType.Continue)
                    return 1;
                return 0;
            }
            return res;
        }

        public string sValue() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            var res = ex.sValue();
            if (codeJump.DoBreak) {
                if (codeJump.breakType == JumpType.Return)
                    return codeJump.sValue();
                else if (codeJump.breakType == JumpType.Continue)
                    return "1";
                return null;
            }
            return res;
        }

        public DateTime dValue() {
            codeJump.loopCount = 0;
            codeJump.DoBreak = false;
            var res = ex.dValue();
            if (codeJump.DoBreak) {
                if (codeJump.breakType == JumpType.Return)
                    return codeJump.dValue();
                else if (codeJump.breakType == JumpType.Continue)
                    return DateTime.UtcNow;
                return DateTime.MinValue;
            }
            return res;
        }
    }

}
