/*
 * Declares two hooks, OnInit and PostImport, each receiving a DefaultValuesFiller.
 */
using Torlatec.Common;
namespace Torlatec.ClientTools.DataModel
{
    public interface IDefaultValues
    {
        void OnInit(DefaultValuesFiller parm);
        void PostImport(DefaultValuesFiller parm);
    }
}
