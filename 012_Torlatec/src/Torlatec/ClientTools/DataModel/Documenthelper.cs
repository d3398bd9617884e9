/*
 * Gets an attachment's bytes for a record from the company's attachment cache, and on a cache miss
 * loads it from the API, blocking until the load finishes.
 */
using ZenmeTor.System;
using ZenmeTor.Service;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class DocumentHelper
    {
        public CrudAPI Api;
        public int PhotoId;
        public int TableRowId;
        public string WebUrl;
        public int TableId;

        public DocumentHelper(CrudAPI api, int photoId, int tableRowId)
        {
            Api = api;
            this.PhotoId = photoId;
            this.TableRowId = tableRowId;
        }

        public DocumentHelper(CrudAPI api, int photoId, int tableRowId, int tableId)
            :this(api, photoId, tableRowId)
        {
            this.TableId = tableId;
        }

        /// <summary>
        /// Returns null when either id is zero. A TableId of 0 falls back to table id 23. When no
        /// bytes come back but the attachment is a web link, its URL is stored in WebUrl, so
        /// callers should check WebUrl after a null result.
        /// </summary>
        public virtual byte[] LoadDocument()
        {
            if (PhotoId == 0 || TableRowId == 0)
                return null;

            var att = new TableAddOnData();
            att._RowId = PhotoId;
            att._TableRowId = TableRowId;
            att._TableId = TableId != 0 ? TableId : 23;

            var c = Api.CompanyEntity;
            if (!c.AttachmentCacheGet(att))
                c.AttachmentLoad(att, Api, false).GetAwaiter().GetResult();
            if (att._Data != null)
                return att._Data;
            if (att.IsWebUrl)
                WebUrl = att._Url;
            return null;
        }
    }
}
