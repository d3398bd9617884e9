/*
 * Exposes a product's name as a required key of at most 40 characters.
 */
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "Products")]
    public class CrmProductClient : CrmProduct
    {
        /// <summary>
        /// Every assignment raises a change notice through NotifyPropertyChanged, even when the
        /// value is unchanged.
        /// </summary>
        [StringLength(40), Display(Name = "Name", ResourceType = typeof(DCOrderGroupText)), Key, Required]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }
    }
}
