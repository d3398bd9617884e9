/*
 * Pairs a current index with a list of user methods.
 */
using System.Collections.Generic;

namespace Torlatec.Script
{
    public class ExpessionContext
    {
        public int CurIndex;
        public IList<UserMethod> MethodList;
    }
}
