using System;
using System.Text;

namespace Torlatec.Script
{
    /// <summary>
    /// A node of a compiled script. expType is the node's own type; every getter converts to the
    /// type asked for, and Evaluate gives the node as a condition.
    /// </summary>
    public interface expression
    {
        ValueType expType { get; }
        bool Evaluate();
        long IntValue();
        double Value();
        string sValue();
        DateTime dValue();
        StringBuilder ToString(StringBuilder s, int space);
    }

    /// <summary>
    /// Base of the built-in calls written Class.Name(ex, arg2), such as Math.Round(x, 2).
    /// </summary>
    public class expressionString
    {
        public readonly string ClassName, Name;
        protected expression ex, arg2;
        protected int _offset;

        public expressionString(string ClassName, string Name)
        {
            this.ClassName = ClassName;
            this.Name = Name;
        }

        public StringBuilder ToString(StringBuilder s, int space)
        {
            expressionFormat.Append(s, ClassName, space).Append('.').Append(Name);
            if (ex != null)
            {
                ex.ToString(s.Append('('), 0);
                if (arg2 != null)
                    arg2.ToString(s.Append(", "), 0);
                s.Append(')');
            }
            return s;
        }
    }

    /// <summary>
    /// The jump state of a script or function body: DoBreak stops the statements still to run,
    /// breakType says why, and a return leaves its value in the inherited fields of type.
    /// loopCount counts loop rounds over a whole run.
    /// </summary>
    public class Jump : expressionLocals
    {
        public const long MaxLoops = 10000000;
        public bool DoBreak;
        public JumpType breakType;
        public long loopCount;

        public Jump(ValueType type) : base("return", type) { }
    }

    /// <summary>
    /// A compiled script: SetExtern hands the object behind a name such as "rec" to the script
    /// before it runs.
    /// </summary>
    public class expressionStart : expressionStartBase
    {
        readonly parser.ThisRef[] externs;

        public expressionStart(expression ex, Jump codeJump, ValueType type, parser.ThisRef[] externs) : base(ex, codeJump, type)
        {
            this.externs = externs;
        }

        public void SetExtern(string Name, object obj)
        {
            foreach (var r in externs)
                if (r.Name == Name)
                    r.obj = obj;
        }

        public StringBuilder ToString(StringBuilder s, int space) { return ex.ToString(s, space); }
    }
}
