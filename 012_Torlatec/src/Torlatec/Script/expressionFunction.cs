/*
 * Represents a script function. The body expression and jump state come from expressionStartBase,
 * and this class adds the locals, the parameter count, the name and a printer that writes the
 * function back as source.
 */
using System.Collections.Generic;
using System.Text;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    public class expressionFunction : expressionStartBase, expression
    {
        /// <summary>
        /// The first numberOfParameters entries are the parameters in declaration order, and
        /// ToString reads them by position.
        /// </summary>
        public readonly List<expressionLocals> locals;
        public readonly int numberOfParameters;
        public int callDepth;
        public readonly string Name;

        public expressionFunction(expression ex, Jump codeJump, List<expressionLocals> locals, int numberOfParameters, string Name, ValueType type) : base(ex, codeJump, type) {
            this.locals = locals;
            this.numberOfParameters = numberOfParameters;
            this.Name = Name;
        }

        /// <summary>
        /// Prints the type keyword with a trailing space; a type outside the four appends nothing.
        /// </summary>
        static void SetType(StringBuilder s, ValueType type) {
            switch (type) {
                case ValueType.Int: s.Append("int "); break;
                case ValueType.Double: s.Append("double "); break;
                case ValueType.String: s.Append("string "); break;
                case ValueType.Date: s.Append("Date "); break;
            }
        }

        /// <summary>
        /// Example output: "function int f(int x, double y[])", then the body indented four more
        /// spaces, between braces at the function's own indent.
        /// </summary>
        public StringBuilder ToString(StringBuilder s, int space) {
            expressionFormat.Append(s, "function ", space);
            SetType(s, type);
            s.Append(Name).Append('(');
            for (int n = 0; n < numberOfParameters; n++) {
                var loc = locals[n];
                SetType(s, loc.type);
                s.Append(loc.Name);
                if (loc.IsArray) s.Append("[]");
                s.Append(", ");
            }
            // Cuts the trailing ", " when there are parameters.
            if (numberOfParameters > 0) s.Length = s.Length - 2;
            s.AppendLine(")");
            expressionFormat.AppendLine(s, "{", space);
            ex.ToString(s, space + 4);
            expressionFormat.ConditionalAppendLine(s);
            return expressionFormat.AppendLine(s, "}", space);
        }

    }
}
