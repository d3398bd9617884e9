/*
 * Exposes a standard chart-of-accounts entry as read-only: number, name and type text come
 * straight from the inherited fields, with display and validation attributes matching
 * GLAccountClient's columns.
 */
using ZenmeTor.System;
using Torlatec.DataModel;

using Torlatec.Common.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    public class StandardGLAccountClient : ZenmeTor.GeneralLedger.StandardGLAccount
    {
        [StringLength(20)]
        [Display(Name = "Account", ResourceType = typeof(GLTableText))]
        [Key]
        public string Account
        {
            get
            {
                return _Account;
            }
        }

        [StringLength(150)]
        [Display(Name = "Name", ResourceType = typeof(GLTableText))]
        public string Name
        {
            get
            {
                return _Name;
            }
        }

        [AppEnum(EnumName = "GLAccountTypes")]
        [Display(Name = "AccountType", ResourceType = typeof(GLTableText))]
        [Required]
        public string AccountType
        {
            get
            {
                // The stored type becomes text by its position in the GLAccountTypes list, the
                // same list GLAccountClient uses.
                return AppEnums.GLAccountTypes.ToString(_AccountType);
            }
        }
    }
}
