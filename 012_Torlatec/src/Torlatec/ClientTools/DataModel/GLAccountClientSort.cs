/*
 * Sorts account rows by comparing their _Account strings with string.Compare; both arguments must
 * be non-null GLAccountClient instances.
 */
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.Common;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    public class GLAccountClientSort : IComparer
    {
        public int Compare(object? x, object? y)
        {
            return string.Compare(((GLAccountClient)x!)._Account, ((GLAccountClient)y!)._Account);
        }
    }
}
