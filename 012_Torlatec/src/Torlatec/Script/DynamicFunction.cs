using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.Script
{
    /// <summary>
    /// A compiled C# record script: TorlatecCompileResult sets Company and Api and then calls
    /// Manipulate for each record.
    /// </summary>
    public abstract class DynamicFunction
    {
        public CompanyClient Company;
        public ZenmeTor.System.CrudAPI Api;
        public abstract void Manipulate(TorlatecBaseEntity record);
    }
}
