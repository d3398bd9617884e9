/*
 * Compiles script text into a tree of expression nodes by recursive descent. Next scans one token
 * at a time into tok, kind and tokPos; Block, Statement, Expr, Binary, Unary and Primary each
 * consume tokens and build nodes. The state of one parse call (globals, locals, declared,
 * functions, jump, loopDepth) is reset in parse, and Function swaps it for each function body and
 * puts it back afterwards. A syntax error is thrown as a private exception, and parse turns it
 * into Error and a null result. The nested node classes hold the run-time behaviour and talk to
 * each other through a shared Jump that carries break, continue and return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    /// <summary>
    /// Compiles a script into an expressionStart. The language is C-like: statements end with ';',
    /// blocks use { }, with if/else, while, break, continue and return; declarations
    /// "int|double|string|Date name [= value]" and arrays "double a[]"; functions
    /// "function double f(int n, double a[]) { ... }" at the top level; the operators
    /// || &amp;&amp; ^ == != &lt; &lt;= &gt; &gt;= + - * / % ! ++ -- = += -= and c ? a : b; the built-in
    /// calls Math.*, Date.*, String.*, System.*, Debug.Log; the methods of the context, as
    /// Account(1000) or Sum[n]; and the fields of an extern object, as rec.Field. The value of a
    /// script is that of its last statement, or of a return. On a syntax error parse gives null
    /// and Error tells what and where.
    /// </summary>
    public class parser
    {
        public interface UserDefinedField
        {
            string PropName { get; }
            Type PropertyType { get; }
            int Index { get; }
        }

        /// <summary>
        /// Binds a name to an object. parse gives these same instances to expressionStart, whose
        /// SetExtern changes obj on them, and Primary gives them to each expressionProperty it
        /// builds.
        /// </summary>
        public class ThisRef
        {
            public readonly string Name;
            public object obj;
            public ThisRef(string Name, object obj) { this.Name = Name; this.obj = obj; }
        }

        /// <summary>
        /// Binary casts the position of an operator in this array to Operator, so the order here
        /// must match the Operator values; for example "+" at index 9 becomes (Operator)9.
        /// </summary>
        public static readonly string[] oprStr = { "&&", "||", "^", "==", "!=", ">", ">=", "<", "<=", "+", "-", "*", "/", "%" };
        /// <summary>
        /// Precedence from loosest to tightest: Binary(0) handles || and each deeper level binds
        /// tighter, down to * / % with Unary below them. So a || b &amp;&amp; c groups as a || (b
        /// &amp;&amp; c), and ^ binds tighter than &amp;&amp; but looser than ==.
        /// </summary>
        static readonly string[][] levels = { new[] { "||" }, new[] { "&&" }, new[] { "^" }, new[] { "==", "!=" }, new[] { ">", ">=", "<", "<=" }, new[] { "+", "-" }, new[] { "*", "/", "%" } };
        /// <summary>
        /// The tokenizer takes two characters only when the pair is listed here. So "+=" is one
        /// token, while "=&gt;" gives "=" and then "&gt;".
        /// </summary>
        static readonly string[] twoChar = { "==", "!=", ">=", "<=", "&&", "||", "++", "--", "+=", "-=" };

        /// <summary>
        /// May be null; Method checks for that and then finds no methods.
        /// </summary>
        readonly ExpessionContext context;
        readonly List<ThisRef> externs = new List<ThisRef>();
        /// <summary>
        /// Null after a successful parse, and also when parse returns null for a blank script.
        /// </summary>
        public string Error;

        string src, tok;
        /// <summary>
        /// loopDepth counts the while bodies around the statement being parsed, within the current
        /// function; break and continue are refused while it is zero.
        /// </summary>
        int pos, tokPos, loopDepth;
        char kind; // i name, n number, s string, o operator, \0 end
        /// <summary>
        /// globals holds top-level declarations. locals is null at top level and points at the
        /// current function's list inside a function. declared gathers the declarations of the
        /// block being parsed, so its Statements can reset them on entry.
        /// </summary>
        List<expressionLocals> globals, locals, declared;
        /// <summary>
        /// One entry per name, so a function name can't be used twice.
        /// </summary>
        Dictionary<string, FunctionDef> functions;
        /// <summary>
        /// The Jump of the code being compiled: the script's own, or the current function's while
        /// its body is parsed.
        /// </summary>
        Jump jump;

        public parser(ExpessionContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Names an object whose fields the scripts may use (Name.Field); obj gives the type at
        /// compile time, and expressionStart.SetExtern the record at run time.
        /// </summary>
        public ThisRef AddExtern(string Name, object obj)
        {
            // A name that is registered again replaces the older entry in the list. A script
            // compiled earlier keeps the array it was given, with the old instance in it.
            externs.RemoveAll(r => r.Name == Name);
            var res = new ThisRef(Name, obj);
            externs.Add(res);
            return res;
        }

        public expressionStart parse(string script, ValueType type)
        {
            Error = null;
            // A blank script gives null while Error stays null, so the caller can't tell it from a
            // good parse by Error alone.
            if (string.IsNullOrWhiteSpace(script))
                return null;
            // locals = null marks top level, so Declare adds to globals. loopDepth is reset
            // because a failed parse can throw while still inside a loop body.
            src = script; pos = 0; loopDepth = 0; locals = null;
            globals = new List<expressionLocals>();
            functions = new Dictionary<string, FunctionDef>();
            // Every top-level statement and loop shares this Jump, and expressionStart receives it
            // as the code jump.
            jump = new Jump(type);
            try
            {
                // Reads the first token; every parse step expects the current token to be loaded
                // already.
                Next();
                // The externs are copied when the script is compiled, so a name added after parse
                // is not part of this script.
                return new expressionStart(Block(true), jump, type, externs.ToArray());
            }
            catch (SyntaxError e)
            {
                Error = e.Message;
                return null;
            }
        }

        class SyntaxError : Exception { public SyntaxError(string msg) : base(msg) { } }

        /// <summary>
        /// Fail always throws. The position is tokPos, the start of the current token, unless a
        /// caller passes the start of a name it has already consumed.
        /// </summary>
        void Fail(string msg, int at = -1) { throw new SyntaxError(msg + " at position " + (at < 0 ? tokPos : at)); }

        void Next()
        {
            var s = src;
            var n = s.Length;
            for (;;)
            {
                while (pos < n && char.IsWhiteSpace(s[pos])) pos++;
                // A line comment stops before the '\n', which the next round then skips as
                // whitespace.
                if (pos + 1 < n && s[pos] == '/' && s[pos + 1] == '/')
                    while (pos < n && s[pos] != '\n') pos++;
                else if (pos + 1 < n && s[pos] == '/' && s[pos + 1] == '*')
                {
                    var e = s.IndexOf("*/", pos + 2, StringComparison.Ordinal);
                    pos = e < 0 ? n : e + 2;
                }
                else break;
            }
            tokPos = pos;
            // At the end, Is never matches, because it only checks names and operators.
            if (pos >= n) { kind = '\0'; tok = ""; return; }
            var c = s[pos];
            // Keywords such as if and while come out as plain names; Is and Accept tell them apart
            // later.
            if (char.IsLetter(c) || c == '_')
            {
                while (pos < n && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_')) pos++;
                kind = 'i';
            }
            else if (char.IsDigit(c) || (c == '.' && pos + 1 < n && char.IsDigit(s[pos + 1])))
            {
                while (pos < n && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
                kind = 'n';
            }
            else if (c == '"')
            {
                var sb = new StringBuilder();
                for (pos++; ; )
                {
                    // The error points at tokPos, the opening quote.
                    if (pos >= n) Fail("Unterminated string");
                    c = s[pos++];
                    if (c == '"') break;
                    if (c == '\\' && pos < n) c = s[pos++];
                    sb.Append(c);
                }
                kind = 's'; tok = sb.ToString();
                return;
            }
            else
            {
                kind = 'o';
                // Any other character becomes a one-character operator token, including ones the
                // grammar never uses; the parser then reports them as unexpected. The check for a
                // two-character pair needs two characters left.
                pos += pos + 1 < n && Array.IndexOf(twoChar, s.Substring(pos, 2)) >= 0 ? 2 : 1;
            }
            tok = s.Substring(tokPos, pos - tokPos);
        }

        /// <summary>
        /// String and number tokens never match, so the string "if" is not taken as the keyword.
        /// </summary>
        bool Is(string t) { return (kind == 'i' || kind == 'o') && tok == t; }
        bool Accept(string t) { if (!Is(t)) return false; Next(); return true; }
        void Expect(string t) { if (!Accept(t)) Fail("'" + t + "' expected"); }
        string Name() { if (kind != 'i') Fail("Name expected"); var t = tok; Next(); return t; }

        /// <summary>
        /// Reads a type name when a name follows it, so that Date.Year(d) stays a call.
        /// </summary>
        bool TypeName(out ValueType t)
        {
            // The one-token lookahead is undone when no name follows. "double x" returns true with
            // x as the current token; for "Date.Year(d)" the next token is ".", so the scanner is
            // put back and Primary sees Date.
            t = ValueType.Int;
            switch (kind == 'i' ? tok : null)
            {
                case "int": break;
                case "double": t = ValueType.Double; break;
                case "string": t = ValueType.String; break;
                case "Date": case "date": t = ValueType.Date; break;
                default: return false;
            }
            // Saves the scanner position so that Next can be undone.
            int p = pos, tp = tokPos;
            var tk = tok;
            Next();
            if (kind == 'i') return true;
            pos = p; tokPos = tp; tok = tk; kind = 'i';
            return false;
        }

        expressionLocals Find(string name)
        {
            // locals is searched first, so a function's parameter or local hides a global of the
            // same name. Scope is per function, not per block: a name declared in an inner block
            // can still be found after that block ends.
            return locals?.Find(l => l.Name == name) ?? globals.Find(l => l.Name == name);
        }

        UserMethod Method(string name)
        {
            // Linear search, and the first method with a matching name wins.
            if (context?.MethodList != null)
                foreach (var m in context.MethodList)
                    if (m.Name == name) return m;
            return null;
        }

        expressionLocals Declare(ValueType t)
        {
            var name = Name();
            // Duplicates are checked only in the current list, so a local may shadow a global, but
            // two blocks of the same function can't declare the same name.
            if ((locals ?? globals).Exists(l => l.Name == name)) Fail(name + " is already declared");
            var loc = new expressionLocals(name, t);
            (locals ?? globals).Add(loc);
            // Only empty brackets are accepted; an array is declared without a size.
            if (Accept("[")) { Expect("]"); loc.DeclareAsArray(); }
            return loc;
        }

        Statements Block(bool top)
        {
            // Each nested block gets its own declared list, and the outer list is put back when
            // the block ends.
            var outer = declared;
            declared = new List<expressionLocals>();
            var list = new List<expression>();
            // The top level runs to the end of the input. An inner block stops at "}", which its
            // caller consumes.
            while (top ? kind != '\0' : !Is("}"))
            {
                if (kind == '\0') Fail("'}' expected");
                // Functions are allowed only at the top level and add no statement. Inside a
                // block, "function" is parsed as an ordinary name.
                if (top && Accept("function")) { Function(); continue; }
                var st = Statement();
                // Empty statements and declarations without an initialiser give null and are
                // dropped.
                if (st != null) list.Add(st);
            }
            var res = new Statements(list.ToArray(), declared.ToArray(), jump);
            declared = outer;
            return res;
        }

        void Function()
        {
            if (!TypeName(out var t)) Fail("Type expected");
            var name = Name();
            // The function is added to functions before its body is parsed, so it can call itself.
            // A function defined later in the source is not known yet, and a call to it fails.
            if (functions.ContainsKey(name)) Fail(name + " is already declared");
            // Each function gets a Jump typed by its return type and a locals list of its own.
            var def = new FunctionDef { type = t, jump = new Jump(t), locals = new List<expressionLocals>() };
            var outer = locals;
            locals = def.locals;
            Expect("(");
            if (!Accept(")"))
            {
                do
                {
                    if (!TypeName(out var pt)) Fail("Type expected");
                    Declare(pt);
                } while (Accept(","));
                Expect(")");
            }
            // The first nparams entries of locals are the parameters in order; FunctionCall relies
            // on that.
            def.nparams = def.locals.Count;
            functions.Add(name, def);
            var outerJump = jump;
            var outerLoops = loopDepth;
            // A return in the body sets the function's Jump, not the script's, and loops outside
            // don't count for break and continue.
            jump = def.jump; loopDepth = 0;
            Expect("{");
            var body = Block(false);
            Expect("}");
            // def.f is set only after the body is parsed. A recursive FunctionCall reads def.f
            // when it runs, not when it is built.
            def.f = new expressionFunction(body, def.jump, def.locals, def.nparams, name, t);
            locals = outer; jump = outerJump; loopDepth = outerLoops;
        }

        void EndStatement()
        {
            // The ';' may be left out before "}" or at the end of the input, so the last statement
            // of a script needs none.
            if (!Accept(";") && !Is("}") && kind != '\0') Fail("';' expected");
        }

        expression Statement()
        {
            if (Accept(";")) return null;
            if (Accept("{"))
            {
                var b = Block(false);
                Expect("}");
                return b;
            }
            if (Accept("if"))
            {
                Expect("(");
                var c = Expr();
                Expect(")");
                var t = Body();
                // The if branch's Body is parsed before else is checked, so an else binds to the
                // nearest if.
                return new IfElseExpression(c, t, Accept("else") ? Body() : null);
            }
            if (Accept("while"))
            {
                Expect("(");
                var c = Expr();
                Expect(")");
                loopDepth++;
                var b = Body();
                loopDepth--;
                return new WhileExpression(c, b, jump);
            }
            if (Is("break") || Is("continue"))
            {
                // The error points at the break or continue token.
                if (loopDepth == 0) Fail(tok + " outside a loop");
                var k = tok == "break" ? JumpType.Break : JumpType.Continue;
                Next();
                EndStatement();
                return new JumpStatement(jump, k, null);
            }
            if (Accept("return"))
            {
                // A bare return has no value, and JumpStatement then clears the jump.
                var v = Is(";") || Is("}") || kind == '\0' ? null : Expr();
                EndStatement();
                return new JumpStatement(jump, JumpType.Return, v);
            }
            if (TypeName(out var type))
            {
                var list = new List<expression>();
                do
                {
                    var loc = Declare(type);
                    // Listing the variable in declared makes its block reset it each time the
                    // block is entered.
                    declared.Add(loc);
                    // An initialiser compiles to an = assignment. "int a = 1, b" gives one
                    // assignment, and b just starts from its default.
                    if (Accept("=")) list.Add(Assign(new Variable(loc, null, false), Expr(), Operator.EQ, false));
                } while (Accept(","));
                EndStatement();
                // No initialiser gives null, one gives the assignment itself, and more are wrapped
                // with no declarations of their own.
                return list.Count == 0 ? null : list.Count == 1 ? list[0] : new Statements(list.ToArray(), new expressionLocals[0], jump);
            }
            var ex = Expr();
            EndStatement();
            return ex;
        }

        expression Body()
        {
            var st = Statement();
            // An if or while branch is always a Statements: a block is used as it is, a single
            // statement is wrapped, and an empty ';' gives an empty list.
            return st as Statements ?? new Statements(st == null ? new expression[0] : new[] { st }, new expressionLocals[0], jump);
        }

        expression Expr()
        {
            var left = Binary(0);
            // Both branches are full expressions, so c ? 1 : d ? 2 : 3 nests to the right.
            if (Accept("?"))
            {
                var a = Expr();
                Expect(":");
                left = new IfElseExpression(left, a, Expr());
            }
            Operator opr;
            if (Is("=")) opr = Operator.EQ;
            else if (Is("+=")) opr = Operator.ADD;
            else if (Is("-=")) opr = Operator.SUB;
            else return left;
            // Assignment nests to the right: a = b = 1 assigns 1 to b, then b's value to a. The
            // left side is whatever Binary and the ternary gave, so a ternary on the left is
            // refused by Assign.
            Next();
            return Assign(left, Expr(), opr, false);
        }

        expression Assign(expression target, expression right, Operator opr, bool pre)
        {
            // Field targets (rec.Field) are not checked here and go to assignmentProperty.
            var p = target as expressionProperty;
            if (p != null)
                return new assignmentProperty(p, right, opr, pre);
            var v = target as Variable;
            // Constants, computed values and whole arrays can't be assigned. (a) = 1 works,
            // because parentheses return the Variable itself.
            if (v == null || v.isConst || (v.index == null && IsArr(v.loc))) Fail("Cannot assign to this");
            var t = v.loc.type;
            if (v.index == null)
            {
                // A null right side means ++ or --, so on a string only = and += pass.
                if (t == ValueType.String && (opr == Operator.SUB || right == null)) Fail("Only = and += on a string");
                return new assignment(v.loc, right, opr, pre);
            }
            // Elements of string and Date arrays take only =, which also rules out ++ and --.
            if (opr != Operator.EQ && (t == ValueType.String || t == ValueType.Date)) Fail("Only = on this array");
            return new ArrayAssignment(v.loc, v.index, right, opr, pre);
        }

        expression Binary(int level)
        {
            if (level == levels.Length)
                return Unary();
            var left = Binary(level + 1);
            // The loop makes each level left-associative: a - b - c is (a - b) - c.
            while (kind == 'o' && Array.IndexOf(levels[level], tok) >= 0)
            {
                var opr = (Operator)Array.IndexOf(oprStr, tok);
                Next();
                // Arithmetic, comparison and logic all become compareExpression nodes.
                left = new compareExpression(left, Binary(level + 1), opr);
            }
            return left;
        }

        expression Unary()
        {
            // Unary plus is dropped.
            if (Accept("+")) return Unary();
            if (Accept("-"))
            {
                var e = Unary();
                var c = e as Variable;
                // A minus before a numeric constant folds into a negative constant, so "-5" is a
                // literal; any other operand becomes 0 - e.
                if (c != null && c.isConst && c.loc.type == ValueType.Int) return Const(-c.loc.intValue);
                if (c != null && c.isConst && c.loc.type == ValueType.Double) return Const(-c.loc.DblValue);
                return new compareExpression(Const(0L), e, Operator.SUB);
            }
            // !e is built as e ? 0 : 1, an Int that is 1 only when e is false.
            if (Accept("!")) return new IfElseExpression(Unary(), Const(0L), Const(1L));
            if (Is("++") || Is("--"))
            {
                var opr = tok == "++" ? Operator.ADD : Operator.SUB;
                Next();
                // Prefix form: Assign with pre set and no right side.
                return Assign(Unary(), null, opr, true);
            }
            var res = Primary();
            if (Is("++") || Is("--"))
            {
                var opr = tok == "++" ? Operator.ADD : Operator.SUB;
                Next();
                return Assign(res, null, opr, false);
            }
            return res;
        }

        expression[] Args(int min, int max)
        {
            Expect("(");
            var a = new List<expression>();
            if (!Accept(")"))
            {
                // Each argument is a full Expr, so it may be an assignment.
                do a.Add(Expr()); while (Accept(","));
                Expect(")");
            }
            // The count is checked only after all arguments are parsed.
            if (a.Count < min || a.Count > max) Fail("Wrong number of arguments");
            return a.ToArray();
        }

        int Function<T>(string name) where T : struct
        {
            // The member must name a defined member of the enum T; Enum.TryParse matches
            // case-sensitively here. The result is the member's underlying value.
            if (!Enum.TryParse<T>(name, out var f) || !Enum.IsDefined(typeof(T), f)) Fail("Unknown function " + name);
            return Convert.ToInt32(f);
        }

        expression Primary()
        {
            if (kind == 'n')
            {
                var t = tok;
                Next();
                // No dot and a value that fits in a long gives an Int; "3.0", "3." or an integer
                // too large for a long gives a Double.
                if (t.IndexOf('.') < 0 && long.TryParse(t, NumberStyles.None, CultureInfo.InvariantCulture, out var l)) return Const(l);
                if (double.TryParse(t, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var d)) return Const(d);
                Fail("Bad number " + t);
            }
            if (kind == 's')
            {
                var t = tok;
                Next();
                return Const(t);
            }
            if (Accept("("))
            {
                // Parentheses return the inner node itself, with no wrapper.
                var e = Expr();
                Expect(")");
                return e;
            }
            if (kind != 'i') Fail("Value expected");
            // Saved so that later errors point at the start of the name, not at the token after
            // it.
            var at = tokPos;
            var name = Name();
            if (Accept("."))
            {
                var member = Name();
                expression[] a;
                // The built-in class names are checked before externs, so an extern with one of
                // these names can't reach its fields.
                switch (name)
                {
                    case "Math":
                        var mf = Function<MathFunctions>(member);
                        a = Args(1, 2);
                        return new expressionMath(mf, a[0], a.Length > 1 ? a[1] : null);
                    case "Date":
                        var df = Function<DateFunctions>(member);
                        return new expressionDate(df, Args(1, 1)[0]);
                    case "String":
                        var sf = Function<StringFunctions>(member);
                        a = Args(1, 2);
                        return new expressionStringMethods(sf, a[0], a.Length > 1 ? a[1] : null);
                    case "System":
                        var yf = Function<SystemFunctions>(member);
                        // The parentheses are optional but must be empty, so System.X and
                        // System.X() compile alike.
                        if (Is("(")) Args(0, 0);
                        return new expressionSystem(yf);
                    case "Debug":
                        if (member != "Log") Fail("Unknown function " + member);
                        a = Args(1, 2);
                        return new expressionDebug(a[0], a.Length > 1 ? a[1] : null);
                }
                var r = externs.Find(x => x.Name == name);
                if (r == null) Fail("Unknown name " + name, at);
                // Field chains are allowed: rec.A.B gives the path rec, A, B.
                var tokens = new List<string> { name, member };
                while (Accept(".")) tokens.Add(Name());
                var p = new expressionProperty(r, tokens.ToArray());
                // Fields can only be checked while obj is set. A non-null result from Compile is
                // reported as an unknown field.
                var err = r.obj == null ? "No record for " + name : p.Compile();
                if (err != null) Fail("Unknown field " + err, at);
                return p;
            }
            // The method is looked up before '(' or '[' is known, because both Name(...) and
            // Name[...] use it.
            var m = Method(name);
            if (Is("("))
            {
                // A script function wins over a context method with the same name, and takes
                // exactly its declared number of arguments.
                if (functions.TryGetValue(name, out var def))
                {
                    var a = Args(def.nparams, def.nparams);
                    for (int i = 0; i < a.Length; i++)
                    {
                        var loc = def.locals[i];
                        var v = a[i] as Variable;
                        // An array parameter needs a bare array variable of the same element type:
                        // with "double a[]" f(a) passes, but f(a[0]) fails, and so does an int
                        // array.
                        if (IsArr(loc) && (v == null || v.index != null || !IsArr(v.loc) || v.loc.type != loc.type)) Fail(loc.Name + " takes an array");
                    }
                    return new FunctionCall(def, a);
                }
                if (m == null) Fail("Unknown function " + name, at);
                // The argument is handed to the method as written, such as an account number.
                var end = src.IndexOf(')', pos);
                if (end < 0) Fail("')' expected");
                // Everything up to the first ')' is taken as raw text, so the argument can't
                // contain its own ')'. The current token is still "(", which makes pos the
                // character after it. Account( 1000 ) gives "1000".
                var token = src.Substring(pos, end - pos).Trim();
                pos = end + 1;
                // Scanning restarts after the ')'; any tokens inside the parentheses are never
                // produced.
                Next();
                return new UserMethodCall(m, token, null);
            }
            // A method name followed by '[' is a method lookup even if a variable has the same
            // name. Without '(' or '[' the name falls through to the variables.
            if (m != null && Accept("["))
            {
                var i = Expr();
                Expect("]");
                return new UserMethodCall(m, null, i);
            }
            var lc = Find(name);
            if (lc == null) Fail("Unknown name " + name, at);
            if (Accept("["))
            {
                if (!IsArr(lc)) Fail(name + " is no array");
                var i = Expr();
                Expect("]");
                return new Variable(lc, i, false);
            }
            // A bare array name yields the whole array; Assign refuses it, and FunctionCall takes
            // it as an array argument.
            return new Variable(lc, null, false);
        }

        /// <summary>
        /// A variable is an array when any of its four array fields is set.
        /// </summary>
        static bool IsArr(expressionLocals l) { return l.AValue != null || l.IValue != null || l.sAValue != null || l.dAValue != null; }

        /// <summary>
        /// Copies all eight value fields, scalar and array alike.
        /// </summary>
        static void Copy(expressionLocals from, expressionLocals to)
        {
            to.intValue = from.intValue; to.DblValue = from.DblValue; to.strValue = from.strValue; to.dateValue = from.dateValue;
            to.AValue = from.AValue; to.IValue = from.IValue; to.sAValue = from.sAValue; to.dAValue = from.dAValue;
        }

        /// <summary>
        /// isConst makes Assign refuse these and lets Unary fold a sign into them. They have no
        /// name.
        /// </summary>
        static Variable Const(long v) { return new Variable(new expressionLocals(null, ValueType.Int) { intValue = v }, null, true); }
        static Variable Const(double v) { return new Variable(new expressionLocals(null, ValueType.Double) { DblValue = v }, null, true); }
        static Variable Const(string v) { return new Variable(new expressionLocals(null, ValueType.String) { strValue = v }, null, true); }

        class FunctionDef
        {
            internal ValueType type;
            internal int nparams;
            internal List<expressionLocals> locals;
            internal Jump jump;
            internal expressionFunction f;
        }

        /// <summary>
        /// A constant, a variable or an element of an array variable.
        /// </summary>
        sealed class Variable : expression
        {
            internal readonly expressionLocals loc;
            internal readonly expression index;
            internal readonly bool isConst;
            readonly expressionLocals tmp;

            public Variable(expressionLocals loc, expression index, bool isConst)
            {
                this.loc = loc; this.index = index; this.isConst = isConst;
                // One tmp per element reference: Get fills and returns it on each read, so the
                // result is overwritten by the next read.
                if (index != null) tmp = new expressionLocals(null, loc.type);
            }

            expressionLocals Get()
            {
                if (index == null) return loc;
                // The index is evaluated again on every read.
                var i = index.IntValue();
                switch (loc.type)
                {
                    case ValueType.Int: tmp.intValue = loc.GetIValue(i); break;
                    case ValueType.Double: tmp.DblValue = loc.GetAValue(i); break;
                    case ValueType.String: tmp.strValue = loc.GetsAValue(i); break;
                    // The default branch covers Date.
                    default: tmp.dateValue = loc.GetdAValue(i); break;
                }
                return tmp;
            }

            public ValueType expType { get { return loc.type; } }
            public bool Evaluate() { return baseAssignment.IsTrue(Get()); }
            public long IntValue() { return Get().IntValue(); }
            public double Value() { return Get().Value(); }
            public string sValue() { return Get().sValue(); }
            public DateTime dValue() { return Get().dValue(); }

            public StringBuilder ToString(StringBuilder s, int space)
            {
                if (!isConst)
                    s.Append(loc.Name);
                else if (loc.type == ValueType.String)
                    s.Append('"').Append(loc.strValue?.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
                else if (loc.type == ValueType.Double)
                    s.Append(loc.DblValue.ToString("R", CultureInfo.InvariantCulture));
                else
                    s.Append(loc.sValue());
                return index == null ? s : index.ToString(s.Append('['), 0).Append(']');
            }
        }

        /// <summary>
        /// Statements in order; the value is that of the last one. The variables declared in the
        /// block start from their default value each time the block is entered.
        /// </summary>
        sealed class Statements : expression
        {
            readonly expression[] list;
            readonly expressionLocals[] declared;
            readonly Jump jump;

            public Statements(expression[] list, expressionLocals[] declared, Jump jump)
            {
                this.list = list; this.declared = declared; this.jump = jump;
            }

            expression Run()
            {
                // Clear runs on each entry, so "int i;" inside a loop body starts again every
                // round.
                foreach (var l in declared) l.Clear();
                // All statements but the last run through Evaluate and their values are dropped.
                // The last is returned without running, so the caller reads it in the type it asks
                // for.
                var n = list.Length - 1;
                for (int i = 0; i < n; i++)
                {
                    list[i].Evaluate();
                    // Once break, continue or return has set DoBreak, Run returns null and the
                    // getters give their defaults. In "return 5; x" IntValue gives 0, and the 5 is
                    // left in the jump.
                    if (jump.DoBreak) return null;
                }
                return n >= 0 ? list[n] : null;
            }

            /// <summary>
            /// An empty block counts as Int.
            /// </summary>
            public ValueType expType { get { return list.Length == 0 ? ValueType.Int : list[list.Length - 1].expType; } }
            public bool Evaluate() { var e = Run(); return e != null && e.Evaluate(); }
            public long IntValue() { var e = Run(); return e != null ? e.IntValue() : 0; }
            public double Value() { var e = Run(); return e != null ? e.Value() : 0d; }
            public string sValue() { return Run()?.sValue(); }
            public DateTime dValue() { var e = Run(); return e != null ? e.dValue() : DateTime.MinValue; }

            public StringBuilder ToString(StringBuilder s, int space)
            {
                foreach (var st in list)
                {
                    // Blocks, ifs and whiles print their own layout. Other statements are indented
                    // here and end with ';'.
                    if (st is Statements || st is IfElseExpression || st is WhileExpression)
                        st.ToString(s, space);
                    else
                        st.ToString(s.Append(' ', space), 0).Append(';');
                    expressionFormat.ConditionalAppendLine(s);
                }
                return s;
            }
        }

        /// <summary>
        /// break, continue or return: sets the jump state that the enclosing statements and loops
        /// stop on; a return also stores its value in the jump.
        /// </summary>
        sealed class JumpStatement : expression
        {
            readonly Jump jump;
            readonly JumpType type;
            readonly expression value;

            public JumpStatement(Jump jump, JumpType type, expression value)
            {
                this.jump = jump; this.type = type; this.value = value;
            }

            bool Run()
            {
                var j = jump;
                if (value == null)
                    j.Clear();
                else switch (j.type)
                    {
                        case ValueType.Int: j.intValue = value.IntValue(); break;
                        case ValueType.Double: j.DblValue = value.Value(); break;
                        case ValueType.String: j.strValue = value.sValue(); break;
                        case ValueType.Date: j.dateValue = value.dValue(); break;
                    }
                j.DoBreak = true;
                j.breakType = type;
                // Evaluate gives false, and the other getters give defaults; the returned value is
                // read from the jump, not from this node.
                return false;
            }

            public ValueType expType { get { return jump.type; } }
            public bool Evaluate() { return Run(); }
            public long IntValue() { Run(); return 0; }
            public double Value() { Run(); return 0d; }
            public string sValue() { Run(); return null; }
            public DateTime dValue() { Run(); return DateTime.MinValue; }

            public StringBuilder ToString(StringBuilder s, int space)
            {
                expressionFormat.Append(s, type == JumpType.Break ? "break" : type == JumpType.Continue ? "continue" : "return", space);
                return value == null ? s : value.ToString(s.Append(' '), 0);
            }
        }

        /// <summary>
        /// A call of a script function. The arguments are read before the parameters change, and
        /// a recursive call saves and restores the locals of the running call.
        /// </summary>
        sealed class FunctionCall : expression
        {
            /// <summary>
            /// From this depth on, a call returns default(T) (0, false, null or MinValue) without
            /// running the body.
            /// </summary>
            const int MaxDepth = 500;
            readonly FunctionDef def;
            readonly expression[] args;

            public FunctionCall(FunctionDef def, expression[] args) { this.def = def; this.args = args; }

            T Call<T>(Func<expressionFunction, T> get)
            {
                var f = def.f;
                if (f.callDepth >= MaxDepth) return default(T);
                var locs = f.locals;
                var n = f.numberOfParameters;
                var vals = new expressionLocals[n];
                // All arguments are read first, in the caller's state, so f(n - 1) inside f uses
                // the running call's n before any parameter changes.
                for (int i = 0; i < n; i++)
                {
                    var v = vals[i] = new expressionLocals(null, locs[i].type);
                    var a = args[i];
                    // An array parameter takes the caller variable's fields through Copy.
                    if (IsArr(locs[i])) Copy(((Variable)a).loc, v);
                    else switch (v.type)
                        {
                            case ValueType.Int: v.intValue = a.IntValue(); break;
                            case ValueType.Double: v.DblValue = a.Value(); break;
                            case ValueType.String: v.strValue = a.sValue(); break;
                            case ValueType.Date: v.dateValue = a.dValue(); break;
                        }
                }
                expressionLocals[] saved = null;
                var j = f.codeJump;
                var loops = j.loopCount;
                // Depth above zero means another call of this function is running. All its locals,
                // parameters and body variables alike, are saved first.
                if (f.callDepth > 0)
                {
                    saved = new expressionLocals[locs.Count];
                    for (int i = 0; i < saved.Length; i++)
                    {
                        Copy(locs[i], saved[i] = new expressionLocals(null, locs[i].type));
                        // Array locals after the parameters are declared again for the inner call;
                        // their saved fields are put back in finally.
                        if (i >= n && IsArr(locs[i])) locs[i].DeclareAsArray();
                    }
                }
                // The parameters are set only after the saving is done.
                for (int i = 0; i < n; i++) Copy(vals[i], locs[i]);
                f.callDepth++;
                try
                {
                    return get(f);
                }
                finally
                {
                    f.callDepth--;
                    // Only nested calls restore here: the saved locals go back, DoBreak is cleared
                    // so the inner return doesn't stop the outer body, and loopCount returns to
                    // its value before the call.
                    if (saved != null)
                    {
                        for (int i = 0; i < saved.Length; i++) Copy(saved[i], locs[i]);
                        j.DoBreak = false;
                        j.loopCount = loops;
                    }
                }
            }

            public ValueType expType { get { return def.type; } }
            public bool Evaluate() { return Call(f => f.Evaluate()); }
            public long IntValue() { return Call(f => f.IntValue()); }
            public double Value() { return Call(f => f.Value()); }
            public string sValue() { return Call(f => f.sValue()); }
            public DateTime dValue() { return Call(f => f.dValue()); }

            public StringBuilder ToString(StringBuilder s, int space)
            {
                s.Append(def.f.Name).Append('(');
                for (int i = 0; i < args.Length; i++)
                    args[i].ToString(i == 0 ? s : s.Append(", "), 0);
                return s.Append(')');
            }
        }

        /// <summary>
        /// A method of the context: Name(token) finds the token once at compile time, Name[index]
        /// looks the index up on each run.
        /// </summary>
        sealed class UserMethodCall : expression
        {
            readonly UserMethod m;
            readonly string token;
            readonly long tokenValue;
            readonly expression index;

            public UserMethodCall(UserMethod m, string token, expression index)
            {
                this.m = m; this.token = token; this.index = index;
                // FindToken runs once, when the node is built, not on each evaluation.
                if (token != null) tokenValue = m.FindToken(token);
            }

            public ValueType expType { get { return ValueType.Int; } }
            /// <summary>
            /// Name(token) uses the stored token value; Name[index] evaluates the index on every
            /// read.
            /// </summary>
            public long IntValue() { return index == null ? m.IntValue(tokenValue) : m.Index(index.IntValue()); }
            public bool Evaluate() { return IntValue() != 0; }
            public double Value() { return IntValue(); }
            /// <summary>
            /// Every getter is derived from IntValue: a string by NumberConvert, a date by
            /// Long2Date.
            /// </summary>
            public string sValue() { return NumberConvert.ToString(IntValue()); }
            public DateTime dValue() { return expressionLocals.Long2Date(IntValue()); }

            public StringBuilder ToString(StringBuilder s, int space)
            {
                s.Append(m.Name);
                // The token is printed as written.
                return index == null ? s.Append('(').Append(token).Append(')') : index.ToString(s.Append('['), 0).Append(']');
            }
        }
    }
}
