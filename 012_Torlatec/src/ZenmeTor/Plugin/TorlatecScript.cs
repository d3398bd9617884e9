/*
 * Holds a script parser for non-C# mode and compiles scripts into TorlatecCompileResult objects.
 * parse first gives the script a fresh instance of RecordType as rec, then parses against the
 * requested return type and wraps any expression produced.
 */
namespace ZenmeTor.Plugin
{
    using Torlatec.Script;
    using global::System;

    public class TorlatecScript
    {
        public readonly Torlatec.Script.parser px;
        public readonly bool UseCSharp;
        public Type RecordType;
        public bool ReturnValue;

        public TorlatecScript(bool UseCSharp)
        {
            this.UseCSharp = UseCSharp;
            if (!UseCSharp)
            {
                // When UseCSharp is true px stays null, so parse always returns null.
                this.px = new Torlatec.Script.parser(null);
            }
        }
        public TorlatecCompileResult parse(string script, Torlatec.Script.ValueType returnType)
        {
            if (this.px != null)
            {
                // The record type gives the fields that "rec.Field" may name.
                if (RecordType != null)
                    this.px.AddExtern("rec", Activator.CreateInstance(RecordType));
                Torlatec.Script.expressionStart expr = this.px.parse(script, returnType);
                if (expr != null)
                {
                    return new TorlatecCompileResult(expr);
                }
            }
            // Null also comes back when the parser yields no expression.
            return null;
        }
    }
}
