/*
 * Keeps a process-wide cache of voucher documents and loads a voucher's image or URL for display,
 * either in the background or by blocking. VoucherCache stores VouchersClient objects in one
 * dictionary held only through a WeakReference, so the garbage collector may drop the whole cache
 * whenever nothing else holds it. VoucherPhoto reads the cache first, then fetches the record
 * through CrudAPI or downloads the file named by its URL. GetDocumentRowId maps many ledger and
 * order entity types to the document row they point at.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using ZenmeTor.System;
using System.Threading.Tasks;
using Torlatec.ClientTools.Util;
using System.Net.Http;
using ZenmeTor.Service;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
  public static class VoucherCache
  {
    /// <summary>
    /// Weak holder for the dictionary; Target turns null once the dictionary is collected, and the
    /// getters below then rebuild it empty.
    /// </summary>
    static System.WeakReference voucherCache;
    /// <summary>
    /// Reading this returns the dictionary itself; a caller that keeps the result keeps the cache
    /// from being collected.
    /// </summary>
    public static object HoldGlobalVoucherCache => GetGlobalVoucherCache();

    /// <summary>
    /// Creates the holder and an empty dictionary on first use or after collection, so the result
    /// is never null.
    /// </summary>
    public static Dictionary<long, VouchersClient> GetGlobalVoucherCache()
    {
      if (voucherCache == null)
        voucherCache = new WeakReference(null);

      var docCache = (Dictionary<long, VouchersClient>)voucherCache.Target;
      if (docCache == null)
      {
        docCache = new Dictionary<long, VouchersClient>();
        voucherCache.Target = docCache;
      }
      return docCache;
    }

    /// <summary>
    /// A document that already carries its data is returned as is; otherwise its cached copy is
    /// looked up by company and row id.
    /// </summary>
    public static VouchersClient GetGlobalVoucherCache(VouchersClient doc)
    {
      if (doc._Data != null)  
        return doc;
      return GetGlobalVoucherCache(doc.CompanyId, doc.RowId);
    }

    public static VouchersClient GetGlobalVoucherCache(int CompanyId, int RowId)
    {
      var docCache = (Dictionary<long, VouchersClient>)voucherCache?.Target;
      if (docCache != null)
      {
        // The company id fills the upper 32 bits and the row id is added below it, e.g. company 5,
        // row 7 gives 5·2^32 + 7 = 21474836487.
        var compId = ((long)CompanyId) << 32;
        var key = compId + RowId;
        if (docCache.ContainsKey(key))
          return docCache[key];
      }

      // Returns null when the cache was collected or the key is absent; this lookup never creates
      // the cache.
      return null;
    }

    /// <summary>
    /// An existing entry with the same key is replaced; otherwise the document is added, which
    /// creates the cache if needed.
    /// </summary>
    public static void SetGlobalVoucherCache(VouchersClient doc)
    {
      long compId = Convert.ToInt64(doc.CompanyId) << 32;
      var key = compId + doc.RowId;
      var docCache = GetGlobalVoucherCache();
      if (docCache.ContainsKey(key))
        docCache[key] = doc;
      else if (doc != null)
        docCache.Add(key, doc);
    }

    public static void RemoveGlobalVoucherCache(VouchersClient doc)
    {
      RemoveGlobalVoucherCache(doc.CompanyId, doc._RowId);
    }

    /// <summary>
    /// Does nothing when the cache has been collected or holds no entry for the key.
    /// </summary>
    public static void RemoveGlobalVoucherCache(int CompanyId, int RowId)
    {
      var docCache = (Dictionary<long, VouchersClient>)voucherCache?.Target;
      if (docCache != null)
      {
        var compId = ((long)CompanyId) << 32;
        var key = compId + RowId;

        if (docCache.ContainsKey(key))
          docCache.Remove(key);
      }
    }


    /// <summary>
    /// Checks the known entity types in order and, for any other type, falls back to reflection on
    /// a public instance field named _DocumentRef, cast to int. Returns 0 for null or when no such
    /// field exists.
    /// </summary>
    public static int GetDocumentRowId(TorlatecBaseEntity mellezaMaster)
    {
      if (mellezaMaster == null)
        return 0;
      var doc = mellezaMaster as Document;
      if (doc != null)
        return doc.RowId;

      var glTrans = mellezaMaster as GLTrans;
      if (glTrans != null)
        return glTrans._DocumentRef;

      var gljou = mellezaMaster as GLDailyJournalLine;
      if (gljou != null)
        return gljou._DocumentRef;

      var dable = mellezaMaster as BankStatementLine;
      if (dable != null)
        return dable._DocumentRef;

      var dc = mellezaMaster as DCTrans;
      if (dc != null)
        return dc._DocumentRef;

      var dcOpen = mellezaMaster as DCTransOpen;
      // An open debtor/creditor entry takes its reference from its underlying transaction.
      if (dcOpen != null)
        return dcOpen.Trans._DocumentRef;

      var prTrans = mellezaMaster as ProjectTrans;
      if (prTrans != null)
        return prTrans._DocumentRef;

      var dcorder = mellezaMaster as DCOrder;
      if (dcorder != null)
        return dcorder._DocumentRef;

      var type = mellezaMaster.GetType();
      var doc1 = type.GetField("_DocumentRef");
      if (doc1 != null)
        return (int)doc1.GetValue(mellezaMaster);
      return 0;
    }
  }

  /// <summary>
  /// Lazily resolves the image of one voucher, or of the document a GL transaction points at, into
  /// Img and its file extension into Ext.
  /// </summary>
  public class VoucherPhoto
  {
    public int DocumentRef;
    TorlatecBaseEntity Voucher;
    object _img;
    bool _isSync;

    /// <summary>
    /// In async mode the first read starts a background load and may return null; later reads
    /// return the stored value once loading finishes.
    /// </summary>
    public object Img
    {
      get
      {
        if (_img != null)
          return _img;
        if (_isSync)
          _img = LoadSync();
        else
          Load();
        return _img;
      }
      set { _img = value; }
    }

    FileextensionsTypes _ext;

    public VoucherPhoto(VouchersClient voucher, bool isSync = false)
    {
      Voucher = voucher;
      _isSync = isSync;
    }

    public VoucherPhoto(TorlatecBaseEntity voucher, bool isSync = false)
    {
      Voucher = voucher;
      _isSync = isSync;
    }

    /// <summary>
    /// GL transactions resolve through their _DocumentRef and the cache; vouchers resolve through
    /// their own data or the cache. Stored bytes are preferred over the URL. Only when neither
    /// gives a value, and a company and a global session exist, is the record fetched in the
    /// background.
    /// </summary>
    public void Load()
    {
      if (Voucher == null)
        return;

      VouchersClient document;
      
      var glTrans = Voucher as GLTransClient;
      if (glTrans != null)
      {
        if (Company.Get(glTrans.CompanyId) == null)
          return;
        this.DocumentRef = glTrans._DocumentRef;
        document = VoucherCache.GetGlobalVoucherCache(glTrans.CompanyId, DocumentRef);
      }
      else
        document = Voucher is VouchersClient ? VoucherCache.GetGlobalVoucherCache((VouchersClient)Voucher) : null;

      if (document != null)
      {
        _ext = document._Fileextension;
        _img = (object)document._Data ?? document._Url;        
      }

      if (_img == null)
      {
        var company = Company.Get(Voucher.CompanyId);
        if (company == null)
          return;
        if (Session.GlobalSession != null)
        {
          var glTrans1 = Voucher as GLTransClient;
          if (glTrans1 != null)
          {
            // A GL transaction carries only a reference, so a fresh VouchersClient is given that
            // row id before it is fetched.
            var vouchersClient = new VouchersClient();
            vouchersClient.SelectRowId(glTrans1._DocumentRef);
            Load(vouchersClient, company);
          }
          else Load(Voucher as VouchersClient, company);
        }
      }
    }


    /// <summary>
    /// Runs as async void, so callers cannot await it. Any exception leaves Img unchanged. On
    /// success the voucher raises "Image" so bound views re-read Img.
    /// </summary>
    async void Load(Document document, Company company)
    {
      if (this.Voucher == null)
        return;
      try 
      { 
        _img = (object)await LoadVoucher(document, company) ?? document?._Url; 
      } 
      catch 
      { 
        return; 
      }
      if (_img != null)
      {
        var voucher = document as VouchersClient;
        if (voucher != null)
        {
          _ext = voucher._Fileextension;
          voucher.NotifyPropertyChanged("Image");
        }
      }
    }

    /// <summary>
    /// Same lookup order as Load, but it blocks until the fetch or download completes and returns
    /// the result.
    /// </summary>
    public object LoadSync()
    {
      if (Voucher == null)
        return null;

      VouchersClient document;

      var glTrans = Voucher as GLTransClient;
      if (glTrans != null)
      {
        if (Company.Get(glTrans.CompanyId) == null)
          return null;
        this.DocumentRef = glTrans._DocumentRef;
        document = VoucherCache.GetGlobalVoucherCache(glTrans.CompanyId, DocumentRef);
      }
      else
        document = Voucher is VouchersClient ? VoucherCache.GetGlobalVoucherCache((VouchersClient)Voucher) : null;

      if (document != null)
      {
        _img = (object)document._Data ?? document._Url;
        _ext = document._Fileextension;
      }

      if (_img == null)
      {
        var company = Company.Get(Voucher.CompanyId);
        if (company == null)
          return null;

        if (Session.GlobalSession != null)
        {
          var glTrans1 = Voucher as GLTransClient;
          if (glTrans1 != null)
          {
            var vouchersClient = new VouchersClient();
            vouchersClient.SelectRowId(glTrans1._DocumentRef);
            return LoadSync(vouchersClient, company);
          }
          else return LoadSync(Voucher as VouchersClient, company);
        }
      }
      return _img;
    }

    object LoadSync(Document voucher, Company comp)
    {
      if (Voucher == null)
        return null;

      // Blocks on the async fetch, and unlike the background Load any exception propagates to the
      // caller. A null byte result falls back to the document's URL.
      _img = (object)LoadVoucher(voucher, comp).GetAwaiter().GetResult() ?? voucher?._Url;

      if (_img != null)
      {
        var doc = voucher as VouchersClient;
        if (doc != null)
        {
          _ext = doc._Fileextension;
          doc.NotifyPropertyChanged("Image");
        }
      }
      return _img;
    }

    /// <summary>
    /// With neither data nor URL, the record is read through the API and its data returned. With a
    /// URL, the file bytes are downloaded. In any other case it returns null.
    /// </summary>
    async Task<byte[]> LoadVoucher(Document voucher, Company company)
    {
      if (voucher._Data == null && voucher._Url == null)
      {
        CrudAPI API = new CrudAPI(Session.GlobalSession, company);
        await API.Read(voucher);
        return voucher._Data;
      }
      if (voucher._Url != null)
      {
        return await UtilFunctions.LoadFile(voucher._Url);
      }
      return null;
    }


    public FileextensionsTypes Ext => _ext;
   }
}
