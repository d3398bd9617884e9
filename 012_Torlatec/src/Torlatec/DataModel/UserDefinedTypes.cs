/*
 * Declares the debtor and creditor variants of DCLayoutGroup, which differ only in the setup type
 * returned by __SetupType, their CLASSID constant and the type returned by BaseEntityType.
 */
using System;
using Torlatec.Common;
using System.ServiceModel.Channels;
    
namespace Torlatec.DataModel
{
    public class DebtorLayoutGroup : DCLayoutGroup, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 161;
        public override byte __SetupType() { return (byte)CompanySetupType.Debtor; }

        public Type BaseEntityType() { return typeof(DebtorLayoutGroup); }
        public DebtorLayoutGroup() : base() { }
    }

    public class CreditorLayoutGroup : DCLayoutGroup, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 162;
        public override byte __SetupType() { return (byte)CompanySetupType.Creditor; }
        
        public Type BaseEntityType() { return typeof(CreditorLayoutGroup); }
        public CreditorLayoutGroup() : base() { }
    }
}
