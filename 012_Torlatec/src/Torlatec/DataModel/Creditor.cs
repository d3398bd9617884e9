/*
 * Two sibling account types built on DCAccount, told apart by the type code each returns from
 * __DCType (2 for Creditor, 1 for Debtor) and by their class ids; Creditor also exposes its
 * balance, overdue amount and credit limit as read-only values.
 */
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class Creditor : DCAccount, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
      public const int CLASSID = 51;

      public override byte __DCType()
      {
         return 2;
      }
    
      public System.Type BaseEntityType()
      {
        return typeof(Creditor);
      }

      public double CurBalance { get { return _CurBalance; } }
      public double Overdue { get { return _Overdue; } }
      public double CreditMax { get { return _CreditMax; } }
    }

     public class Debtor : DCAccount, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
     {
      public const int CLASSID = 50;

      public override byte __DCType()
      {
         return 1;
      }
    
      public System.Type BaseEntityType()
      {
        return typeof(Debtor);
      }
    }
}
