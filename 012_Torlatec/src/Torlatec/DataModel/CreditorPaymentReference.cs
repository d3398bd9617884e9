/*
 * Payment-reference records tied to a ledger transaction, with a creditor and a debtor subclass
 * whose __DCType override (2 or 1) selects the master transaction type and the class id. SetMaster
 * copies the company, transaction row id, date and account from a transaction entity, or from the
 * transaction inside an open-transaction entity. saveFields and loadFields stream six values in
 * one fixed order, so the two must change together. Equality and hashing rest on the transaction
 * row id.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{ 
    public abstract class DCPaymentReference
    {
      private const byte _DCType = 0;  // Don't change - constant
      private int _CompanyId;
      public int _TransRowId;
      public int _PaymentFileId;
      public int _PaymentRefId;
      public string _Account;
      public DateTime _TransDate;
      public DateTime _Created;

      /// <summary>
      /// The setter only takes effect while the id is still zero, so a company id cannot be changed
      /// once set; SetMaster and loadFields write the field directly instead.
      /// </summary>
      public int CompanyId
      {
          get { return _CompanyId; }
          set
          {
              if (_CompanyId == 0)
                  _CompanyId = value;
          }
      }

      public bool MasterIsSet()
      {
          return Streaming.HasValue(_TransRowId);
      }
      public System.Type GetMaster()
      {
        // Type 2 maps to CreditorTrans; every other value, including the base class's 0, maps to
        // DebtorTrans.
        return __DCType() == 2 ? typeof(CreditorTrans) : typeof(DebtorTrans);
      }
      
      public void SetMaster(TorlatecBaseEntity MasterEntity)
      {
         if (MasterEntity == null)
             return;
         _CompanyId = MasterEntity.CompanyId;
         // If the entity is neither a DCTrans nor a DCTransOpen carrying a Trans, only the company
         // id is copied and the transaction fields keep their previous values.
         var trans = MasterEntity as DCTrans;
         if (trans == null)
         {
             var dcTransOpen = MasterEntity as DCTransOpen;
             if (dcTransOpen != null)
                 trans = dcTransOpen.Trans;
         }
         if (trans != null)
         {
             _TransRowId = trans.RowId;
             _TransDate = trans._Date;
             _Account = trans._Account;
         }
      }
    
      public override bool Equals(object obj)
      {
        var other = obj as DCPaymentReference;
        if (other != null)
          if (other._TransRowId != 0 || _TransRowId != 0)
            return (_TransRowId == other._TransRowId);
        return (this == other);
      }
      public override int GetHashCode()
      {
          return _TransRowId;
      }

      public virtual byte __DCType()
      {
        return _DCType;
      }
       public int Version(int ClientAPIVersion) { return 1; }

      public int ClassId()
      {
          // Type 2 gives 167 and any other type gives 207, matching the subclasses' CLASSID
          // constants.
          return __DCType() == 2 ? 167 : 207;
      }
    
      public void saveFields(CustomWriter w, int SaveVersion)
      {
         // This order of fields is what loadFields expects when it reads them back.
         w.writeNum(_TransRowId);
         w.writeNum(_PaymentRefId);
         w.writeNum(_PaymentFileId);
         Streaming.writeSmallDate(_TransDate, w);
         StreamingManager.writeSmallDateTime(_Created, w);
         Streaming.writeString(_Account, w);
      }
    
      public void loadFields(CustomReader r, int SavedWithVersion)
      {
         // Only stream version 1 is accepted; any other version is handed to
         // VersionException.Exit.
         if (SavedWithVersion != 1)
            VersionException.Exit(this, SavedWithVersion);
         // The company id comes from the reader, not from the stream.
         _CompanyId = r.CompanyId;
         _TransRowId = (int)r.readNum();
         _PaymentRefId = (int)r.readNum();
         _PaymentFileId = (int)r.readNum();
         _TransDate = Streaming.readSmallDate(r);
         _Created = Streaming.readSmallDateTime(r);
         _Account = Streaming.ReadKeyStr(r, typeof(Debtor));
      }
    }

    public class CreditorPaymentReference : DCPaymentReference, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
      public const int CLASSID = 167;

      public override byte __DCType()
      {
         return 2;
      }
    
      public System.Type BaseEntityType()
      {
        return typeof(CreditorPaymentReference);
      }
    }

    public class DebtorPaymentReference : DCPaymentReference, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
      public const int CLASSID = 207;

      public override byte __DCType()
      {
         return 1;
      }
    
      public System.Type BaseEntityType()
      {
          return typeof(DebtorPaymentReference);
      }
    }
}
