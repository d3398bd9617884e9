/*
 * Orders DatevLog entries by _Time, newest first, by comparing the second argument with the first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.Controls;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class DatevLogTimeSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            return System.DateTime.Compare(((DatevLog)_y)._Time, ((DatevLog)_x)._Time);
        }
    }
}
