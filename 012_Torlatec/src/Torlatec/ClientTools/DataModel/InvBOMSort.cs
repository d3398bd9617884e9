/*
 * Orders InvBOM records by _ItemMaster, then _LineNumber, then _ItemPart, through both the generic
 * and the non-generic IComparer interfaces; the object overload only casts and delegates, so any
 * argument that is not an InvBOM throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Attributes;
using Torlatec.ClientTools.DataModel;
using Newtonsoft.Json;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.Util;

#nullable enable
namespace Torlatec.ClientTools.DataModel
{
    public class InvBOMSort : System.Collections.Generic.IComparer<Torlatec.DataModel.InvBOM>, System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            return Compare((InvBOM)_x, (InvBOM)_y);
        }
        public int Compare(InvBOM x, InvBOM y)
        {
            var r = string.Compare(x._ItemMaster, y._ItemMaster);
            if (r != 0)
                return r;
            var ln1 = x._LineNumber; var ln2 = y._LineNumber;
            if (ln1 > ln2) return 1;
            else if (ln1 < ln2) return -1;
            return string.Compare(x._ItemPart, y._ItemPart);
        }
    }
}
