/*
 * Holds one compiled result, either an expression or a dynamic function, and runs it against a
 * record. Each constructor sets only one field and leaves the other null, and that choice decides
 * which path the SetCompany overloads and Evaluate take.
 */
using ZenmeTor.Service;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.Script;
using Torlatec.ClientTools.DataModel;

namespace ZenmeTor.Plugin
{
    public class TorlatecCompileResult
    {
        public readonly expressionStart expr;
        public readonly DynamicFunction method;
        public TorlatecCompileResult(expressionStart expr)
        {
            this.expr = expr;
        }

        public TorlatecCompileResult(DynamicFunction method)
        {
            this.method = method;
        }

        public void SetCompany(Company comp)
        {
            // Only the function form takes a company; a company that is not a CompanyClient is
            // stored as null because of the as cast.
            if (method != null)
                method.Company = comp as Torlatec.ClientTools.DataModel.CompanyClient;
        }

        public void SetCompany(ZenmeTor.System.CrudAPI api)
        {
            if (method != null)
            {
                method.Company = api.CompanyEntity as Torlatec.ClientTools.DataModel.CompanyClient;
                method.Api = api;
            }
        }

        public void Evaluate(TorlatecBaseEntity record, ZenmeTor.System.CrudAPI api)
        {
            if (expr != null)
            {
                // The expression receives the record as the external named "rec" before it is
                // evaluated.
                expr.SetExtern("rec", record);
                expr.Evaluate();
            }
            else if (method != null)
            {
                // The API passed here replaces any API set earlier through SetCompany.
                method.Api = api;
                method.Manipulate(record);
            }
        }
    }
}
