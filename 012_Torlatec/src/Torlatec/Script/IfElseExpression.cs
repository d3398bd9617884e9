/*
 * Tree nodes for conditional and loop expressions in the script language. Each can evaluate itself
 * as a bool, integer, double, string or date, and can print itself back as indented source. The
 * if/else node evaluates its condition anew on every value call and forwards to the chosen branch.
 * The while node runs its whole loop on every value call, and coordinates break, continue, return
 * and the round limit through the Jump object it is given.
 */
using System;
using System.Text;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    /// <summary>
    /// if/else and c ? a : b. A missing else branch gives the default value of the type.
    /// </summary>
    public class IfElseExpression : expression
    {
        readonly expression condition, ifTrue, ifFalse;
        readonly ValueType type;

        public IfElseExpression(expression condition, expression ifTrue, expression ifFalse)
        {
            this.condition = condition;
            this.ifTrue = ifTrue;
            this.ifFalse = ifFalse;
            // The result type follows the true branch, except that a mix of Int and Double widens
            // to Double; e.g. c ? 1 : 2.5 is Double, while c ? "a" : 1 stays String.
            type = ifTrue.expType;
            if (ifFalse != null && type != ifFalse.expType && (type == ValueType.Int || type == ValueType.Double) && (ifFalse.expType == ValueType.Int || ifFalse.expType == ValueType.Double))
                type = ValueType.Double;
        }

        public ValueType expType { get { return type; } }

        /// <summary>
        /// The condition is evaluated again on each call, so calling two value methods runs any
        /// side effects of the condition twice.
        /// </summary>
        expression Branch() { return condition.Evaluate() ? ifTrue : ifFalse; }

        /// <summary>
        /// Only ifFalse can be null, since the constructor reads ifTrue.expType. A missing branch
        /// yields false here, and 0, 0.0, null or DateTime.MinValue in the methods below.
        /// </summary>
        public bool Evaluate() { var e = Branch(); return e != null && e.Evaluate(); }
        public long IntValue() { var e = Branch(); return e != null ? e.IntValue() : 0; }
        public double Value() { var e = Branch(); return e != null ? e.Value() : 0d; }
        public string sValue() { var e = Branch(); return e?.sValue(); }
        public DateTime dValue() { var e = Branch(); return e != null ? e.dValue() : DateTime.MinValue; }

        public StringBuilder ToString(StringBuilder s, int space)
        {
            // The condition prints inline after "if (", and each branch is indented four spaces
            // deeper than the if.
            condition.ToString(expressionFormat.Append(s, "if (", space), 0).AppendLine(")");
            ifTrue.ToString(s, space + 4);
            if (ifFalse != null)
            {
                expressionFormat.ConditionalAppendLine(s);
                expressionFormat.AppendLine(s, "else", space);
                ifFalse.ToString(s, space + 4);
            }
            return s;
        }
    }

    /// <summary>
    /// while (condition) body. The value is the number of rounds run. break and continue act on
    /// the innermost loop; a return, or more than Jump.MaxLoops rounds in one run, stops the
    /// script.
    /// </summary>
    public class WhileExpression : expression
    {
        readonly expression condition, body;
        readonly Jump jump;

        public WhileExpression(expression condition, expression body, Jump jump)
        {
            this.condition = condition;
            this.body = body;
            this.jump = jump;
        }

        public ValueType expType { get { return ValueType.Int; } }

        /// <summary>
        /// Counts the rounds whose body started. loopCount is kept on the Jump and is not reset in
        /// this method.
        /// </summary>
        long Loop()
        {
            long n = 0;
            var j = jump;
            while (!j.DoBreak && condition.Evaluate())
            {
                // Past Jump.MaxLoops the loop sets a break and leaves without clearing DoBreak,
                // and the round that hit the limit is not counted in n. Enclosing loops on the
                // same Jump also stop: their while test sees DoBreak, and their reset below is
                // skipped because loopCount is over the limit.
                if (++j.loopCount > Jump.MaxLoops)
                {
                    j.DoBreak = true;
                    j.breakType = JumpType.Break;
                    break;
                }
                n++;
                body?.Evaluate();
                // A break or continue set by the body is consumed here: DoBreak is cleared, a
                // break leaves this loop, and a continue goes on to the next condition test. A
                // return is not cleared, so the while test ends this loop and the loops around it.
                if (j.DoBreak && j.breakType != JumpType.Return && j.loopCount <= Jump.MaxLoops)
                {
                    j.DoBreak = false;
                    if (j.breakType == JumpType.Break)
                        break;
                }
            }
            return n;
        }

        /// <summary>
        /// Each value method runs the whole loop again. The value is the round count, e.g. a body
        /// that breaks in its third round gives 3, and Evaluate is true when at least one round
        /// ran.
        /// </summary>
        public bool Evaluate() { return Loop() != 0; }
        public long IntValue() { return Loop(); }
        public double Value() { return Loop(); }
        public string sValue() { return NumberConvert.ToString(Loop()); }
        public DateTime dValue() { return expressionLocals.Long2Date(Loop()); }

        public StringBuilder ToString(StringBuilder s, int space)
        {
            condition.ToString(expressionFormat.Append(s, "while (", space), 0).AppendLine(")");
            return body != null ? body.ToString(s, space + 4) : s;
        }
    }
}
