using Torlatec.ClientTools.DataModel;
using Torlatec.Script;
using ZenmeTor.Plugin;
using ScriptType = Torlatec.Script.ValueType;

namespace Enterprise.Tests.Torlatec;

public class ScriptTests
{
    static expressionStart Compile(string script, ScriptType type) => new TorlatecScript(false).parse(script, type).expr;

    [Fact]
    public void Arithmetic_FollowsPrecedence()
    {
        Assert.Equal(5d, Compile("1 + 2 * 3 - 8 / 4 % 3", ScriptType.Double).Value());
        Assert.Equal(-9d, Compile("(1 + 2) * -3", ScriptType.Double).Value());
        Assert.Equal(3.5d, Compile("7.0 / 2", ScriptType.Double).Value());
        Assert.Equal(1L, Compile("2 < 3 && 3 > 4 || !(1 == 2)", ScriptType.Int).IntValue());
    }

    [Fact]
    public void MathTruncateAndFraction_CutTowardZero()
    {
        Assert.Equal((2d, -2d), (Compile("Math.Truncate(2.3)", ScriptType.Double).Value(), Compile("Math.Truncate(-2.3)", ScriptType.Double).Value()));
        Assert.Equal(0.3, Compile("Math.Fraction(2.3)", ScriptType.Double).Value(), 9);
    }

    [Fact]
    public void StringAndDateFunctions()
    {
        Assert.Equal("ABCyz", Compile("String.ToUpper(\"abc\") + String.SubStr(\"xyz\", 1)", ScriptType.String).sValue());
        Assert.Equal(202403L, Compile("Date d = \"2024-03-15\"; Date.Year(d) * 100 + Date.Month(d)", ScriptType.Int).IntValue());
        Assert.Equal(5L, Compile("Date.DayOfWeek(\"2024-03-15\")", ScriptType.Int).IntValue());
    }

    [Fact]
    public void IfWhileAndFunctions()
    {
        var e = Compile("int i = 0; int s = 0; while (i < 10) { i++; if (i % 2 == 0) continue; else if (i > 7) break; s += i; } s", ScriptType.Int);
        Assert.Equal(16L, e.IntValue());
        Assert.Equal(16L, e.IntValue());
        Assert.Equal(3628800L, Compile("function int fact(int n) { if (n <= 1) return 1; int r = fact(n - 1); return n * r; } return fact(10);", ScriptType.Int).IntValue());
    }

    [Fact]
    public void Evaluate_ChangesTheRecordItIsGiven()
    {
        var script = new TorlatecScript(false) { RecordType = typeof(DebtorOrderLineClient) };
        var compiled = script.parse("if (rec.Qty > 2) rec.Text = \"Bulk \" + rec.Qty; rec.Price = rec.Price * 0.9", ScriptType.Double);
        var line = new DebtorOrderLineClient { Qty = 3, Price = 250 };
        compiled.Evaluate(line, null);
        Assert.Equal(("Bulk 3", 225d), (line.Text, line.Price));
        script.parse("rec.Price = 0", ScriptType.Double).Evaluate(line, null);
        Assert.Equal(0d, line.Price);
        Assert.Null(script.parse("rec.NoSuchField = 1", ScriptType.Double));
    }

    class Accounts : UserMethod
    {
        public override string Name => "Account";
        public override long FindToken(string Token) => long.Parse(Token);
        public override long IntValue(long TokenValue) => TokenValue * 10;
        public override long Index(long IndexValue) => IndexValue + 1;
    }

    [Fact]
    public void ContextMethods_AsCalculatedAccountsUseThem()
    {
        var ps = new parser(new ExpessionContext { MethodList = new UserMethod[] { new Accounts() } });
        Assert.Equal(10011d, ps.parse("Account(1000) + Account[10]", ScriptType.Double).Value());
    }

    [Fact]
    public void SyntaxError_GivesNullAndThePosition()
    {
        var script = new TorlatecScript(false);
        Assert.Null(script.parse("1 + * 2", ScriptType.Double));
        Assert.Equal("Value expected at position 4", script.px.Error);
        Assert.Null(script.parse("x = 1", ScriptType.Double));
    }
}
