using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
#if !NO_WEBSOCKET
using System.Net.WebSockets;
#endif

namespace ZenmeTor.System
{
    public class CrudAPI : QueryAPI
    {
        #region APIAccessHeader

        // the number to use in reply message
        public int MessageNumber;
        private bool _CheckAll;
        private bool _NoTransaction, _ignoreKeyErrors;

        public bool SupressWebhook;

        public static Guid InsertGuid { get { return new Guid("57143cdd-bb58-45cf-830c-e05851cd5836"); } }
        public static Guid UpdateGuid { get { return new Guid("32ead3c4-827e-474c-9305-8821c9c7cbbe"); } }
        public static Guid DeleteGuid { get { return new Guid("a52d95b7-7ae7-48a5-8fc4-4720ab29d139"); } }
        public static Guid ReadGuid { get { return new Guid("420f8ce2-3e73-482b-8cfd-ffc428660096"); } }
        public static Guid MultiGrud { get { return new Guid("d4175e1c-44fb-42c1-84c6-b71e8e986568"); } }
        public static Guid UpdateSimpleGrud { get { return new Guid("ba7f3d00-b0cf-44f7-8df1-0cab6c80bb3b"); } }

        public CrudAPI(BaseAPI api) : base(api)
        {
        }

        public CrudAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        StreamingManagerReuse InitCallCrud(Guid callGuid)
        {
            var cs = base.InitCall(callGuid);
            MessageNumber = cs.MessageNumber;
            ForcePrimarySQL = true;

            byte options = (byte)(_CheckAll ? 1 : 0);
            if (_NoTransaction)
                options |= 2;
            if (_ignoreKeyErrors)
                options |= 4;
            if (SupressWebhook)
                options |= 8;
            cs.writeByte(options);
            return cs;
        }

        public bool AllowBackgroundCrud { get { return !_CheckAll; } set { _CheckAll = !value; } }
        public bool RunInTransaction { get { return !_NoTransaction; } set { _NoTransaction = !value; } }
        public bool IgnoreKeyErrors { get { return _ignoreKeyErrors; } set { _ignoreKeyErrors = value; } }

        public bool IsMasterSet(TorlatecBaseEntity record)
        {
            if (record.CompanyId == 0)
            {
                var child = record as TorlatecChildEntity;
                if (child != null && !child.MasterIsSet())
                    return false;
            }
            return true;
        }

        public void SetMaster(TorlatecChildEntity Child, TorlatecBaseEntity MasterEntity)
        {
            if (Child != null)
                Child.SetMaster(MasterEntity);
        }

        public bool IsMasterSet(IEnumerable<TorlatecBaseEntity> Entities)
        {
            var lastCompany = CompanyId;
            foreach (var record in Entities)
            {
                if (record.CompanyId == 0)
                {
                    var child = record as TorlatecChildEntity;
                    if (child != null && !child.MasterIsSet())
                        return false;
                }
            }
            return true;
        }

        #endregion

        public Task<ErrorCodes> Insert(TorlatecBaseEntity record)
        {
            CheckChild(record);

            var tableTrigger = record as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.InsertBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.InsertBefore, record);
            var t = crud(record, null, null, InsertGuid, CacheUpdateAction.add);
            if (hasEventHandler)
                callEvent(t, record);
            if (tableTrigger != null)
                tableTrigger.InsertAfter(this);
            TableHook.TriggerHook(TableHookAction.InsertAfter, record);
            return t;
        }
        
        public Task<ErrorCodes> SetImportSize(TorlatecBaseEntity record, int Count)
        {
            var guid = new Guid("7e806af5-1862-4c04-9c42-8a2a3c774808");
            var cs = base.InitCall(guid);
            QueryAPI.StreamType(cs, record.BaseEntityType());
            cs.writeNum(Count);
            return CallErrorCode(cs);
        }
        
        public void InsertNoResponse(TorlatecBaseEntity record)
        {
            InsertNoResponseAsync(record);
        }

        public Task InsertNoResponseAsync(TorlatecBaseEntity record)
        {
            CheckChild(record);
            return CallVoid(prepCrud(record, null, InsertGuid, CacheUpdateAction.add));
        }

        void CheckChild(TorlatecBaseEntity record)
        {
            var companyId = record.CompanyId;
            if (companyId != CompanyId && companyId != 0)
            {
                var child = record as TorlatecChildEntity;
                if (child != null)
                {
                    CheckCompany(record);
                    // a record must be a child to get another company id
                    if (!child.MasterIsSet())
                        MasterErr();
                }
            }
        }

        public Task<ErrorCodes> Update(TorlatecBaseEntity loaded, TorlatecBaseEntity modified)
        {
            // update must be in the same company
            if (loaded.CompanyId != CompanyId)
                return recordNotSelected(loaded);

            var tableTrigger = modified as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.UpdateBefore(this, loaded);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, modified, loaded);
            var t = crud(loaded, modified, modified, UpdateGuid, CacheUpdateAction.update);
            if (hasEventHandler)
                callEvent(t, loaded, modified);
            if (tableTrigger != null)
                tableTrigger.UpdateAfter(this, loaded);
            TableHook.TriggerHook(TableHookAction.UpdateAfterOriginal, modified, loaded);
            return t;
        }

        public void UpdateNoResponse(TorlatecBaseEntity loaded, TorlatecBaseEntity modified)
        {
            UpdateNoResponseAsync(loaded, modified);
        }

        public Task UpdateNoResponseAsync(TorlatecBaseEntity loaded, TorlatecBaseEntity modified)
        {
            if (loaded.CompanyId != CompanyId)
                return recordNotSelected(loaded);
            return CallVoid(prepCrud(loaded, modified, UpdateGuid, CacheUpdateAction.update));
        }

        public Task<ErrorCodes> Update(TorlatecBaseEntity modified)
        {
            if (modified.CompanyId != CompanyId && modified.CompanyId != 0)
                return recordNotSelected(modified);
            var tableTrigger = modified as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.UpdateBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.UpdateBefore, modified);
            var t = crud(modified, null, null, UpdateSimpleGrud, CacheUpdateAction.update);
            if (hasEventHandler)
                callEvent(t, modified);
            if (tableTrigger != null)
                tableTrigger.UpdateAfter(this);
            TableHook.TriggerHook(TableHookAction.UpdateAfter, modified);
            return t;
        }

        public void UpdateNoResponse(TorlatecBaseEntity modified)
        {
            UpdateNoResponseAsync(modified);
        }

        public Task UpdateNoResponseAsync(TorlatecBaseEntity modified)
        {
            if (modified.CompanyId != CompanyId && modified.CompanyId != 0)
                return recordNotSelected(modified);
            return CallVoid(prepCrud(modified, null, UpdateSimpleGrud, CacheUpdateAction.update));
        }

        public Task<ErrorCodes> Update(TorlatecBaseEntity loaded, TorlatecBaseEntity modified, TorlatecBaseEntity updateInto)
        {
            if (loaded.CompanyId != CompanyId)
                return recordNotSelected(loaded);

            var tableTrigger = modified as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.UpdateBefore(this, loaded);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.UpdateBefore, modified, loaded);
            var t = crud(loaded, modified, updateInto, UpdateGuid, CacheUpdateAction.update);
            if (hasEventHandler)
                callEvent(t, loaded, modified, updateInto);
            if (tableTrigger != null)
                tableTrigger.UpdateAfter(this, loaded);
            TableHook.TriggerHook(TableHookAction.UpdateAfter, updateInto, loaded);
            return t;
        }

        public Task<ErrorCodes> Read(TorlatecBaseEntity record)
        {
            var idkey = record as IdKey;
            if (idkey != null && idkey.KeyStr == null && idkey.RowId == 0)
                return BaseAPI.RetErr(ErrorCodes.CouldNotFind);

            var forcePri = ForcePrimarySQL;
            var t = crud(record, null, null, ReadGuid, CacheUpdateAction.update);
            ForcePrimarySQL = forcePri;
            UpdatedTableId = 0;
            if (hasEventHandler)
                callEvent(t, record);
            return t;
        }

        static Task<ErrorCodes> recordSizeExceeded(StreamingManagerReuse cs)
        {
            if (cs != null)
                cs.Release();
            return BaseAPI.RetErr(ErrorCodes.TooManyLinesSelected);
        }

        static Task<ErrorCodes> recordNotSelected(StreamingManagerReuse cs)
        {
            if (cs != null)
                cs.Release();
            return BaseAPI.RetErr(ErrorCodes.RecordNotSelected);
        }

        Task<ErrorCodes> recordNotSelected(TorlatecBaseEntity loaded)
        {
            if (loaded.CompanyId == 0)
                return recordNotSelected((StreamingManagerReuse)null);

            CheckCompany(loaded);
            return null;
        }

        StreamingManagerReuse prepCrud(TorlatecBaseEntity record, TorlatecBaseEntity Changed, Guid method, CacheUpdateAction action)
        {
            var forcePri = ForcePrimarySQL;
            var cs = InitCallCrud(method);
            ForcePrimarySQL = forcePri;
            cs.writeByte(1);
            StreamTypeAndRecord(cs, record);
            if (Changed != null)
            {
                CheckCompany(Changed, record.ClassId());
                cs.ToStream(Changed);
                record = Changed;
            }
            if (record is IdKey)
                UpdateCache(new TorlatecBaseEntity[] { record }, action);
            return cs;
        }

        Task<ErrorCodes> crud(TorlatecBaseEntity record, TorlatecBaseEntity Changed, TorlatecBaseEntity updateInto, Guid method, CacheUpdateAction action)
        {
            UpdatedTableId = record.ClassId();
            var cs = InitCallCrud(method);
            cs.writeByte(1);
            StreamTypeAndRecord(cs, record);
            if (Changed != null)
            {
                CheckCompany(Changed, record.ClassId());
                cs.ToStream(Changed);
            }
                
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            
            Call(cs).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var res = unpack(e.Result);
                        if (res != null)
                        {
                            var orgId = (record as IdKey)?.KeyStr;
                            var lst = StreamingManager.ToArray(new TorlatecBaseEntity[] { updateInto ?? record }, res, 94, CompanyId);
                            UpdateCache(lst, action, orgId);
                            tcs.TrySetResult(ErrorCodes.Succes);
                        }
                        else
                            tcs.TrySetResult(_LastError);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }
            );
            return tcs.Task;
        }

        public Task<ErrorCodes> Delete(TorlatecBaseEntity record)
        {
            // delete must be in the same company
            if (record.CompanyId != CompanyId && record.CompanyId != 0)
                return recordNotSelected(record);

            var tableTrigger = record as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.DeleteBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.DeleteBefore, record);
            UpdatedTableId = record.ClassId();
            var cs = InitCallCrud(DeleteGuid);
            cs.writeByte(1);
            StreamTypeAndRecord(cs, record);
            var t = CallErrorCode(cs);
            if (record is IdKey)
            {
                t.ContinueWith(e =>
                {
                    if (e.IsFaulted)
                        _LastError = ErrorCodes.Exception;
                    else if (e.Result == ErrorCodes.Succes)
                    {
                        UpdateCache(new TorlatecBaseEntity[] { record }, CacheUpdateAction.delete);
                        _LastError = ErrorCodes.Succes;
                    }
                    else
                        _LastError = e.Result;
                });
            }
            if (hasEventHandler)
                callEvent(t, record);
            if (tableTrigger != null)
                tableTrigger.DeleteAfter(this);
            TableHook.TriggerHook(TableHookAction.DeleteAfter, record);
            return t;
        }

        public void DeleteNoResponse(TorlatecBaseEntity record)
        {
            DeleteNoResponseAsync(record);
        }

        public Task DeleteNoResponseAsync(TorlatecBaseEntity record)
        {
            // delete must be in the same company
            if (record.CompanyId != CompanyId && record.CompanyId != 0)
                return recordNotSelected(record);

            UpdatedTableId = record.ClassId();
            var cs = InitCallCrud(DeleteGuid);
            cs.writeByte(1);
            StreamTypeAndRecord(cs, record);
            var t = CallVoid(cs);
            if (record is IdKey)
                UpdateCache(new TorlatecBaseEntity[] { record }, CacheUpdateAction.delete);
            return t;
        }

        static bool IsIdKey(IEnumerable<TorlatecBaseEntity> records)
        {
            var l = records as global::System.Collections.IList;
            if (l == null)
                return records.FirstOrDefault() is IdKey;
            return l.Count > 0 && l[0] is IdKey;
        }

        public Task<ErrorCodes> Delete(IEnumerable<TorlatecBaseEntity> records)
        {
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();

            var cs = PrepateList(records, DeleteGuid, 1);
            if (cs == null)
                return BaseAPI.RetErr((ErrorCodes)(SizeExceeded ? ErrorCodes.TooManyLinesSelected : ErrorCodes.Succes));

            var hasTrigger = false;
            foreach (var record in records)
            {
                var tableTrigger = record as ITableTrigger;
                if (tableTrigger == null)
                    break;
                hasTrigger = true;

                var res = tableTrigger.DeleteBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
                TableHook.TriggerHook(TableHookAction.DeleteBefore, record);
            }
            var t = CallErrorCode(cs);
            if (IsIdKey(records))
            {
                t.ContinueWith(e =>
                {
                    if (e.IsFaulted)
                        _LastError = ErrorCodes.Exception;
                    else if (e.Result == ErrorCodes.Succes)
                    {
                        UpdateCache(records, CacheUpdateAction.delete);
                        _LastError = ErrorCodes.Succes;
                    }
                    else
                        _LastError = e.Result;
                });
            }
            if (hasEventHandler)
                callEvent(t, records);
            if (hasTrigger)
            {
                foreach (var record in records)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.DeleteAfter(this);
                    TableHook.TriggerHook(TableHookAction.DeleteAfter, record);
                }
            }
            return t;
        }

        public void DeleteNoResponse(IEnumerable<TorlatecBaseEntity> records)
        {
            DeleteNoResponseAsync(records);
        }

        public Task DeleteNoResponseAsync(IEnumerable<TorlatecBaseEntity> records)
        {
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();

            var cs = PrepateList(records, DeleteGuid, 1);
            if (cs != null)
            {
                var res = CallVoid(cs);
                if (IsIdKey(records))
                    UpdateCache(records, CacheUpdateAction.delete);
                return res;
            }
            return BaseAPI.RetErr(ErrorCodes.Succes);
        }

        Task<ErrorCodes> call(StreamingManagerReuse cs, IEnumerable<TorlatecBaseEntity> lst, CacheUpdateAction action, int[] NumberOfRecords = null, IEnumerable<TorlatecBaseEntity> Deletes = null)
        {
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);

            Call(cs).ContinueWith(e =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var res = unpack(e.Result);
                        ErrorCodes err;
                        if (res != null)
                        {
                            var recordList = StreamingManager.ToArray(lst, res, 94, CompanyId);
                            if (action != CacheUpdateAction.none)
                                UpdateCache(recordList, action);
                            else
                            {
                                int i = 0;
                                for (int until= NumberOfRecords.Length, x=0; x< until; x++)
                                {
                                    var count = NumberOfRecords[x];
                                    if (count > 0)
                                    {
                                        if (x == 2)
                                            UpdateCache(Deletes, CacheUpdateAction.delete);
                                        else
                                        {
                                            var l = new TorlatecBaseEntity[count];
                                            Array.Copy(recordList, i, l, 0, count);
                                            UpdateCache(l, (CacheUpdateAction)x);
                                        }
                                        i += count;
                                    }
                                }
                            }

                            err = ErrorCodes.Succes;
                        }
                        else
                        {
                            err = _LastError;
                            if (err == ErrorCodes.UpdateInBackground)
                                err = ErrorCodes.Succes;
                        }
                        tcs.TrySetResult(err);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception);
                }
            }
            );
            return tcs.Task;
        }

        public Task<ErrorCodes> Insert(IEnumerable<TorlatecBaseEntity> records)
        {
            // will cache this if ok
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();
            var cs = PrepateList(records, InsertGuid, 2);
            if (cs == null)
            {
                return BaseAPI.RetErr((ErrorCodes)(SizeExceeded ? ErrorCodes.TooManyLinesSelected : ErrorCodes.Succes));
            }
            var hasTrigger = false;
            foreach (var record in records)
            {
                var tableTrigger = record as ITableTrigger;
                if (tableTrigger == null)
                    break;
                hasTrigger = true;

                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.InsertBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
                TableHook.TriggerHook(TableHookAction.InsertBefore, record);
            }

            var t = call(cs, records, CacheUpdateAction.add);
            if (hasEventHandler)
                callEvent(t, records);
            if (hasTrigger)
            {
                foreach (var record in records)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.InsertAfter(this);
                    TableHook.TriggerHook(TableHookAction.InsertAfter, record);
                }
            }
            return t;
        }

        public void InsertNoResponse(IEnumerable<TorlatecBaseEntity> records)
        {
            InsertNoResponseAsync(records);
        }

        public Task InsertNoResponseAsync(IEnumerable<TorlatecBaseEntity> records)
        {
            // will cache this if ok
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();
            var cs = PrepateList(records, InsertGuid, 2);
            if (cs != null)
            {
                var res = CallVoid(cs);
                if (IsIdKey(records))
                    UpdateCache(records, CacheUpdateAction.add);
                return res;
            }
            return BaseAPI.RetErr(ErrorCodes.Succes);
        }

        public Task<ErrorCodes> Read(IEnumerable<TorlatecBaseEntity> records)
        {
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();
            var cs = PrepateList(records, ReadGuid, 0);
            if (cs == null)
            {
                return BaseAPI.RetErr((ErrorCodes)(SizeExceeded ? ErrorCodes.TooManyLinesSelected : ErrorCodes.Succes));
            }

            var t = call(cs, records, CacheUpdateAction.update);
            if (hasEventHandler)
                callEvent(t, records);
            return t;
        }

        StreamingManagerReuse PrepateList(IEnumerable<TorlatecBaseEntity> records, Guid Method, int CheckCompany)
        {
            SizeExceeded = false;
            var cs = InitCallCrud(Method);
            if (StreamList(cs, (records as global::System.Collections.ICollection) is null ? records.ToList() : records, CheckCompany) > 0)
                return cs;
            cs.Release();
            return null;
        }

        int StreamList(StreamingManagerReuse cs, IEnumerable<TorlatecBaseEntity> records, int checkCompany)
        {
            var recordCount = records.Count();
            cs.writeNum(recordCount);
            if (recordCount == 0)
                return 0;

            var lastCompany = CompanyId;

            Type lastType = null;
            foreach (var record in records)
            {
                if (checkCompany > 0 && record.CompanyId != lastCompany && record.CompanyId != 0)
                {
                    if (checkCompany == 2)
                    {
                        var child = record as TorlatecChildEntity;
                        if (child != null)
                        {
                            CheckCompany(record);
                            if (!child.MasterIsSet())
                            {
                                MasterErr();
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        CheckCompany(record);
                        return 0;
                    }
                }

                Type type = record.BaseEntityType();
                if (type != lastType)
                {
                    lastType = type;
                    StreamType(cs, type);
                }
                else
                    cs.writeByte0();

                if (cs.TestSecureSize())
                    cs.ToStream(record);
                else
                {
                    // buffer overloaded
                    SizeExceeded = true;
                    return 0;
                }
            }
            return recordCount;
        }

        public class UpdatePair
        {
            public TorlatecBaseEntity loaded, modified;
            public int TimeStamp, SaveStamp;

            public override bool Equals(object obj)
            {
                var op = obj as UpdatePair;
                if (op != null)
                    return modified == op.modified;
                return this == obj; // take care of recursive calls
            }
            public override int GetHashCode()
            {
                return modified.GetHashCode();
            }
        }

        public Task<ErrorCodes> Update(IEnumerable<UpdatePair> records)
        {
            var cs = InitCallCrud(UpdateGuid);
            // lst on records must be cached since we don't want the new modified list to be generated multiple times 
            if (!(records is global::System.Collections.ICollection))
                records = records.ToList();

            var arr = PrepareUpdate(cs, records);
            if (arr != null)
            {
                bool hasTrigger = false, hasHook = false;
                foreach (var pair in records)
                {
                    var tableTrigger = pair.modified as ITableTrigger;
                    if (tableTrigger != null)
                    {
                        hasTrigger = true;
                        var res = tableTrigger.Validate(this);
                        if (res == ErrorCodes.Succes)
                            res = tableTrigger.UpdateBefore(this, pair.loaded);
                        if (res != ErrorCodes.Succes)
                            return Task.FromResult(res);
                        hasHook = TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, pair.modified, pair.loaded);
                    }
                    else if (TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, pair.modified, pair.loaded))
                        hasHook = true;
                    else
                        break;
                }

                var t = call(cs, arr, CacheUpdateAction.update);
                if (hasEventHandler)
                    callEvent(t, records);
                if (hasTrigger | hasHook)
                {
                    foreach (var pair in records)
                    {
                        if (hasTrigger)
                        {
                            var tableTrigger = pair.modified as ITableTrigger;
                            if (tableTrigger != null)
                                tableTrigger.UpdateAfter(this, pair.loaded);
                        }
                        if (hasHook)
                            TableHook.TriggerHook(TableHookAction.UpdateAfterOriginal, pair.modified, pair.loaded);
                    }
                }
                return t;
            }
            return SizeExceeded ? recordSizeExceeded(cs) : recordNotSelected(cs);
        }

        bool SizeExceeded;
        TorlatecBaseEntity[] PrepareUpdate(StreamingManagerReuse cs, IEnumerable<UpdatePair> records)
        {
            SizeExceeded = false;
            var lastCompany = CompanyId;

            var recordCount = records.Count();
            cs.writeNum(recordCount);

            Type lastType = null;
            var lst = new TorlatecBaseEntity[recordCount];
            recordCount = 0;
            foreach (var pair in records)
            {
                lst[recordCount++] = pair.modified;
                Type type = pair.modified.BaseEntityType();
                if (type != lastType)
                {
                    lastType = type;
                    StreamType(cs, type);
                }
                else
                    cs.writeByte0();

                if (cs.TestSecureSize())
                {
                    CheckCompany(pair.loaded);
                    cs.ToStream(pair.loaded);

                    UpdatedTableId = pair.loaded.ClassId();
                    CheckCompany(pair.modified, UpdatedTableId);
                    cs.ToStream(pair.modified);
                }
                else
                {
                    SizeExceeded = true;
                    return null;
                }
            }
            return lst;
        }

        public Task<ErrorCodes> Update(IEnumerable<TorlatecBaseEntity> loaded, IEnumerable<TorlatecBaseEntity> modified)
        {
            var cs = InitCallCrud(UpdateGuid);

            // records must be cached since we don't want the new modified list to be generated multiple times 
            if (!(loaded is global::System.Collections.ICollection))
                loaded = loaded.ToList();
            if (!(modified is global::System.Collections.ICollection))
                modified = modified.ToList();
            var recordCount = PackUpdate(loaded, modified, cs);
            if (recordCount > 0)
            {
                var ix = 0;
                bool hasTrigger = false, hasHook = false;
                foreach (var record in modified)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                    {
                        hasTrigger = true;
                        var res = tableTrigger.Validate(this);
                        if (res == ErrorCodes.Succes)
                            res = tableTrigger.UpdateBefore(this, loaded.Skip(ix).Take(1).First());
                        if (res != ErrorCodes.Succes)
                            return Task.FromResult(res);
                        TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, record, loaded.Skip(ix).Take(1).First());
                        ix++;
                    }
                    else
                    {
                        if (!TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, record, loaded.Skip(ix++).Take(1).First()))
                            break;
                        hasHook = true;
                    }
                }
                var t = call(cs, modified, CacheUpdateAction.update);
                if (hasEventHandler)
                    callEvent(t, loaded, modified);
                if (hasTrigger)
                {
                    ix = 0;
                    foreach (var record in modified)
                    {
                        var tableTrigger = record as ITableTrigger;
                        if (tableTrigger != null)
                            tableTrigger.UpdateAfter(this, loaded.Skip(ix).Take(1).First());
                        TableHook.TriggerHook(TableHookAction.UpdateAfterOriginal, record, loaded.Skip(ix).Take(1).First());
                        ix++;
                    }
                }
                else if (hasHook)
                {
                    ix = 0;
                    foreach (var record in modified)
                    {
                        TableHook.TriggerHook(TableHookAction.UpdateAfterOriginal, record, loaded.Skip(ix).Take(1).First());
                        ix++;
                    }
                }
                return t;
            }
            if (recordCount == 0)
            {
                cs.Release();
                return BaseAPI.RetErr(ErrorCodes.Succes);
            }
            return recordNotSelected(cs);
        }

        public void UpdateNoResponse(IEnumerable<TorlatecBaseEntity> loaded, IEnumerable<TorlatecBaseEntity> modified)
        {
            UpdateNoResponseAsync(loaded, modified);
        }

        public Task UpdateNoResponseAsync(IEnumerable<TorlatecBaseEntity> loaded, IEnumerable<TorlatecBaseEntity> modified)
        {
            var cs = InitCallCrud(UpdateGuid);
            if ((loaded is global::System.Collections.ICollection) == false)
                loaded = loaded.ToList();
            if ((modified is global::System.Collections.ICollection) == false)
                modified = modified.ToList();
            if (PackUpdate(loaded, modified, cs) > 0)
            {
                var t = CallVoid(cs);
                if (IsIdKey(modified))
                    UpdateCache(modified, CacheUpdateAction.update);
                return t;
            }
            cs.Release();
            return BaseAPI.RetErr(ErrorCodes.Succes);
        }

        int PackUpdate(IEnumerable<TorlatecBaseEntity> loaded, IEnumerable<TorlatecBaseEntity> modified, StreamingManagerReuse cs)
        {
            var recordCount = modified.Count();
            cs.writeNum(recordCount);
            if (recordCount == 0)
                return 0;

            Type lastType = null;
            var lastCompany = CompanyId;
            var i = modified.GetEnumerator();
            int actRecordCount = 0;
            foreach (var record in loaded)
            {
                Type type = record.BaseEntityType();
                if (lastType == default(Type))
                    StreamType(cs, lastType = type);
                else if (lastType != type)
                {
                    lastType = type;
                    StreamType(cs, type);
                }
                else
                    cs.writeByte0();

                UpdatedTableId = record.ClassId();
                if (record.CompanyId != lastCompany)
                {
                    if (record.CompanyId == 0)
                        return -1;
                    CheckCompany(record);
                }
                cs.ToStream(record);

                if (!i.MoveNext())
                    throw new TorlatecException("The two colections are not of same length");

                var modRecord = i.Current;
                if (modRecord.CompanyId != lastCompany)
                {
                    if (modRecord.CompanyId == 0)
                        return -1;
                    CheckCompany(modRecord);
                }
                cs.ToStream(modRecord);
                actRecordCount++;

            }
            if (recordCount != actRecordCount)
                throw new TorlatecException("The two colections are not of same length");
            return recordCount;
        }

        int PackUpdate(IEnumerable<TorlatecBaseEntity> modified, StreamingManagerReuse cs)
        {
            var recordCount = modified.Count();
            cs.writeNum(recordCount);
            if (recordCount == 0)
                return 0;

            Type lastType = null;
            var lastCompany = CompanyId;
            foreach (var record in modified)
            {
                Type type = record.BaseEntityType();
                if (type != lastType)
                {
                    lastType = type;
                    StreamType(cs, type);
                }
                else
                    cs.writeByte0();

                UpdatedTableId = record.ClassId();
                if (record.CompanyId != lastCompany)
                {
                    if (record.CompanyId == 0)
                        return -1;
                    CheckCompany(record);
                }
                if (cs.TestSecureSize())
                    cs.ToStream(record);
                else
                {
                    SizeExceeded = true;
                    return -1;
                }
            }
            return recordCount;
        }

        public Task<ErrorCodes> Update(IEnumerable<TorlatecBaseEntity> modified)
        {
            SizeExceeded = false;
            var cs = InitCallCrud(UpdateSimpleGrud);
            // records must be cached since we don't want the new modified list to be generated multiple times 
            if ((modified is global::System.Collections.ICollection) == false)
                modified = modified.ToList();
            var recordCount = PackUpdate(modified, cs);
            if (recordCount > 0)
            {
                var hasTrigger = false;
                foreach (var record in modified)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger == null)
                        break;
                    hasTrigger = true;

                    var res = tableTrigger.Validate(this);
                    if (res == ErrorCodes.Succes)
                        res = tableTrigger.UpdateBefore(this);
                    if (res != ErrorCodes.Succes)
                        return Task.FromResult(res);
                    TableHook.TriggerHook(TableHookAction.UpdateBefore, record);
                }
                var t = call(cs, modified, CacheUpdateAction.update);
                if (hasEventHandler)
                    callEvent(t, modified);
                if (hasTrigger)
                {
                    foreach (var record in modified)
                    {
                        var tableTrigger = record as ITableTrigger;
                        if (tableTrigger != null)
                            tableTrigger.UpdateAfter(this);
                        TableHook.TriggerHook(TableHookAction.UpdateAfter, record);
                    }
                }
                return t;
            }
            if (recordCount == 0)
            {
                cs.Release();
                return BaseAPI.RetErr(ErrorCodes.Succes);
            }
            if (SizeExceeded)
                return recordSizeExceeded(cs);
            return recordNotSelected(cs);
        }

        public void UpdateNoResponse(IEnumerable<TorlatecBaseEntity> modified)
        {
            UpdateNoResponseAsync(modified);
        }

        public Task UpdateNoResponseAsync(IEnumerable<TorlatecBaseEntity> modified)
        {
            SizeExceeded = false;
            var cs = InitCallCrud(UpdateSimpleGrud);
            // records must be cached since we don't want the new modified list to be generated multiple times 
            if ((modified is global::System.Collections.ICollection) == false)
                modified = modified.ToList();
            if (PackUpdate(modified, cs) > 0)
            {
                var res = CallVoid(cs);
                if (IsIdKey(modified))
                    UpdateCache(modified, CacheUpdateAction.update);
                return res;
            }
            cs.Release();
            return BaseAPI.RetErr(ErrorCodes.Succes);
        }

        public Task<ErrorCodes> MultiCrud(IEnumerable<TorlatecBaseEntity> Inserts, IEnumerable<UpdatePair> Updates, IEnumerable<TorlatecBaseEntity> Deletes)
        {
            var cs = InitCallCrud(MultiGrud);
            if (Updates != null)
            {
                if ((Updates is global::System.Collections.ICollection) == false)
                    Updates = Updates.ToList();
                cs.writeByte(1);
            }
            else
                cs.writeByte0();

            var NumberOfRecords = new int[3];
            int t1 = 0;

            SizeExceeded = false;
            var Insert = Inserts;
            if (Inserts != null)
            {
                if ((Inserts is global::System.Collections.ICollection) == false)
                {
                    Inserts = Inserts.ToList();
                    Insert = (IEnumerable<TorlatecBaseEntity>)Inserts;
                }
                NumberOfRecords[0] = StreamList(cs, Inserts, 2);
                t1 = NumberOfRecords[0];
            }
            else
                cs.writeByte0();
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            TorlatecBaseEntity[] Modify; 
            if (Updates != null)
            {
                Modify = PrepareUpdate(cs, Updates);
                if (Modify == null)
                    return SizeExceeded ? recordSizeExceeded(cs) : recordNotSelected(cs);
                NumberOfRecords[1] = Modify.Length;
            }
            else
            {
                Modify = null;
                cs.writeByte0();
            }
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            if (Deletes != null)
            {
                if ((Deletes is global::System.Collections.ICollection) == false)
                    Deletes = Deletes.ToList();
                NumberOfRecords[2] = StreamList(cs, Deletes, 1);
            }
            else
                cs.writeByte0();
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            if (NumberOfRecords[0] + NumberOfRecords[1] + NumberOfRecords[2] == 0)
            {
                cs.Release();
                return BaseAPI.RetErr(ErrorCodes.Succes);
            }

            IEnumerable<TorlatecBaseEntity> callFormat;
            if (Insert == null)
            {
                if (Updates != null)
                    callFormat = Modify;
                else
                    callFormat = new TorlatecBaseEntity[0];
            }
            else if (Updates != null)
            {
                List<TorlatecBaseEntity> all = new List<TorlatecBaseEntity>(t1 + NumberOfRecords[1]);
                all.AddRange(Insert);
                all.AddRange(Modify);
                callFormat = all;
            }
            else
                callFormat = Insert;

            var hasTrigger = true;
            var hasHook = true;

            if (Inserts != null)
            {
                foreach (var record in Inserts)
                {
                    if (hasTrigger)
                    {
                        var tableTrigger = record as ITableTrigger;
                        if (tableTrigger != null)
                        {
                            var res = tableTrigger.Validate(this);
                            if (res == ErrorCodes.Succes)
                                res = tableTrigger.InsertBefore(this);
                            if (res != ErrorCodes.Succes)
                                return Task.FromResult(res);
                            if (hasHook)
                                hasHook = TableHook.TriggerHook(TableHookAction.InsertBefore, record);
                        }
                        else
                        {
                            if ((hasHook = TableHook.TriggerHook(TableHookAction.InsertBefore, record)) == false)
                            {
                                hasTrigger = false;
                                break;
                            }
                            hasTrigger = false;
                        }
                    }
                    else
                    {
                        if ((hasHook = TableHook.TriggerHook(TableHookAction.InsertBefore, record)) == false)
                        {
                            hasTrigger = false;
                            break;
                        }
                        hasTrigger = false;
                    }
                }
            }

            if (Updates != null && (hasTrigger | hasHook))
            {
                foreach (var pair in Updates)
                {
                    if (hasTrigger)
                    {
                        var tableTrigger = pair.modified as ITableTrigger;
                        if (tableTrigger != null)
                        {
                            var res = tableTrigger.Validate(this);
                            if (res == ErrorCodes.Succes)
                                res = tableTrigger.UpdateBefore(this, pair.loaded);
                            if (res != ErrorCodes.Succes)
                                return Task.FromResult(res);
                            if (hasHook)
                                hasHook = TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, pair.modified, pair.loaded);
                        }
                        else
                        {
                            if ((hasHook = TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, pair.modified, pair.loaded)) == false)
                            {
                                hasTrigger = false;
                                break;
                            }
                            hasTrigger = false;
                        }
                    }
                    else
                    {
                        if ((hasHook = TableHook.TriggerHook(TableHookAction.UpdateBeforeOriginal, pair.modified, pair.loaded)) == false)
                        {
                            hasTrigger = false;
                            break;
                        }
                        hasTrigger = false;
                    }
                }
            }

            if (Deletes != null && (hasTrigger | hasHook))
            {
                foreach (var record in Deletes)
                {
                    if (hasTrigger)
                    {
                        var tableTrigger = record as ITableTrigger;
                        if (tableTrigger != null)
                        {
                            var res = tableTrigger.DeleteBefore(this);
                            if (res != ErrorCodes.Succes)
                                return Task.FromResult(res);
                            if (hasHook)
                                hasHook = TableHook.TriggerHook(TableHookAction.DeleteBefore, record);
                        }
                        else
                        {
                            if ((hasHook = TableHook.TriggerHook(TableHookAction.DeleteBefore, record)) == false)
                            {
                                hasTrigger = false;
                                break;
                            }
                            hasTrigger = false;
                        }
                    }
                    else
                    {
                        if ((hasHook = TableHook.TriggerHook(TableHookAction.DeleteBefore, record)) == false)
                        {
                            hasTrigger = false;
                            break;
                        }
                        hasTrigger = false;
                    }
                }
            }

            var t = call(cs, callFormat, CacheUpdateAction.none, NumberOfRecords, Deletes);
            if (hasEventHandler)
                callEvent(t, Inserts, Updates, Deletes);

            if (hasTrigger | hasHook)
            {
                if (Inserts != null)
                {
                    foreach (var record in Inserts)
                    {
                        if (hasTrigger)
                        {
                            var tableTrigger = record as ITableTrigger;
                            if (tableTrigger != null)
                                tableTrigger.InsertAfter(this);
                        }
                        TableHook.TriggerHook(TableHookAction.InsertAfter, record);
                    }
                }

                if (Updates != null)
                {
                    foreach (var pair in Updates)
                    {
                        if (hasTrigger)
                        {
                            var tableTrigger = pair.modified as ITableTrigger;
                            if (tableTrigger != null)
                                tableTrigger.UpdateAfter(this, pair.loaded);
                        }
                        TableHook.TriggerHook(TableHookAction.UpdateAfterOriginal, pair.modified, pair.loaded);
                    }
                }

                if (Deletes != null)
                {
                    foreach (var record in Deletes)
                    {
                        if (hasTrigger)
                        {
                            var tableTrigger = record as ITableTrigger;
                            if (tableTrigger != null)
                                tableTrigger.DeleteAfter(this);
                        }
                        TableHook.TriggerHook(TableHookAction.DeleteAfter, record);
                    }
                }
            }
            return t;
        }

        #region Master Detail

        public Task<ErrorCodes> Insert(IEnumerable<TorlatecMasterDetail> Inserts)
        {
            var cs = InitCallCrud(new Guid("7ee26970-386b-4001-8c9c-91e954dced23"));
            int len;
            {
                var lst = (Inserts as global::System.Collections.ICollection);
                if (lst == null)
                {
                    var l = Inserts.ToList();
                    len = l.Count;
                    Inserts = l;
                }
                else
                    len = lst.Count;
            }

            var masters = new List<TorlatecBaseEntity>(len);
            foreach (var record in Inserts)
                masters.Add((TorlatecBaseEntity)record.Master);

            StreamList(cs, masters, 2);
            foreach (var record in Inserts)
                StreamList(cs, record.Details.Cast<TorlatecBaseEntity>().ToList(), 2);

            bool hasTrigger = false;
            foreach (var record in masters)
            {
                var tableTrigger = record as ITableTrigger;
                if (tableTrigger == null)
                    break;
                hasTrigger = true;
                var res = tableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = tableTrigger.InsertBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
                TableHook.TriggerHook(TableHookAction.InsertBefore, record);
            }

            var t = call(cs, masters, CacheUpdateAction.add);
            if (hasEventHandler)
                callEvent(t, Inserts);
            if (hasTrigger)
            {
                foreach (var record in masters)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.InsertAfter(this);
                    TableHook.TriggerHook(TableHookAction.InsertAfter, record);
                }
            }
            return t;
        }

        public Task<ErrorCodes> Insert(TorlatecBaseEntity Master, IEnumerable<TorlatecChildEntity> Details)
        {
            var cs = InitCallCrud(new Guid("7ee26970-386b-4001-8c9c-91e954dced23"));
            var master = new TorlatecBaseEntity[] { Master };
            StreamList(cs, master, 2);
            if ((Details is global::System.Collections.ICollection) == false)
                Details = Details.ToList();
            StreamList(cs, Details, 2);

            var tableTrigger = Master as ITableTrigger;
            if (tableTrigger != null)
            {
                var res = tableTrigger.InsertBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
            }
            TableHook.TriggerHook(TableHookAction.InsertBefore, Master);

            bool hasTrigger = false;
            foreach (var record in Details)
            {
                var childTableTrigger = record as ITableTrigger;
                if (childTableTrigger == null)
                    break;
                hasTrigger = true;
                var res = childTableTrigger.Validate(this);
                if (res == ErrorCodes.Succes)
                    res = childTableTrigger.InsertBefore(this);
                if (res != ErrorCodes.Succes)
                    return Task.FromResult(res);
                TableHook.TriggerHook(TableHookAction.InsertBefore, record);
            }

            var t = call(cs, master, CacheUpdateAction.add);
            if (hasEventHandler)
                callEvent(t, Master, Details);
            if (tableTrigger != null)
                tableTrigger.InsertAfter(this);
            TableHook.TriggerHook(TableHookAction.InsertAfter, Master);
            if (hasTrigger)
            {
                foreach (var record in Details)
                {
                    var childTableTrigger = record as ITableTrigger;
                    if (childTableTrigger != null)
                        childTableTrigger.InsertAfter(this);
                    TableHook.TriggerHook(TableHookAction.InsertAfter, record);
                }
            }
            return t;
        }

        #endregion
        public Task<ErrorCodes> MultiCrud(IEnumerable<TorlatecBaseEntity> Inserts, IEnumerable<TorlatecBaseEntity> Updates, IEnumerable<TorlatecBaseEntity> Deletes)
        {
            var cs = InitCallCrud(MultiGrud);
            cs.writeByte0(); // UpdatePair not supported

            var NumberOfRecords = new int[3];
            int t1 = 0;

            SizeExceeded = false;
            var Insert = Inserts;
            if (Inserts != null)
            {
                if ((Inserts is global::System.Collections.ICollection) == false)
                {
                    Inserts = Inserts.ToList();
                    Insert = (IEnumerable<TorlatecBaseEntity>)Inserts;
                }
                NumberOfRecords[0] = StreamList(cs, Inserts, 2);
                t1 = NumberOfRecords[0];
            }
            else
                cs.writeByte0();
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            if (Updates != null)
            {
                if ((Updates is global::System.Collections.ICollection) == false)
                    Updates = Updates.ToList();
                var count = PackUpdate(Updates, cs);
                if (count < 0)
                    return SizeExceeded ? recordSizeExceeded(cs) : recordNotSelected(cs);
                NumberOfRecords[1] = count;
            }
            else
                cs.writeByte0();
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            if (Deletes != null)
            {
                if ((Deletes is global::System.Collections.ICollection) == false)
                    Deletes = Deletes.ToList();
                NumberOfRecords[2] = StreamList(cs, Deletes, 1);
            }
            else
                cs.writeByte0();
            if (SizeExceeded)
                return recordSizeExceeded(cs);

            if (NumberOfRecords[0] + NumberOfRecords[1] + NumberOfRecords[2] == 0)
            {
                cs.Release();
                return BaseAPI.RetErr(ErrorCodes.Succes);
            }

            IEnumerable<TorlatecBaseEntity> callFormat;
            if (Insert == null)
            {
                if (Updates != null)
                    callFormat = new List<TorlatecBaseEntity>(Updates);
                else
                    callFormat = new TorlatecBaseEntity[0];
            } else if (Updates != null)
            {
                List<TorlatecBaseEntity> all = new List<TorlatecBaseEntity>(t1 + NumberOfRecords[1]);
                all.AddRange(Insert);
                all.AddRange(Updates);
                callFormat = all;
            } else
                callFormat = Insert;

            var hasTrigger = true;

            if (Inserts != null)
            {
                foreach (var record in Inserts)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger == null)
                    {
                        hasTrigger = false;
                        break;
                    }
                    var res = tableTrigger.Validate(this);
                    if (res == ErrorCodes.Succes)
                        res = tableTrigger.InsertBefore(this);
                    if (res != ErrorCodes.Succes)
                        return Task.FromResult(res);

                    TableHook.TriggerHook(TableHookAction.InsertBefore, record);
                }
            }

            if (Updates != null & hasTrigger)
            {
                foreach (var record in Updates)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger == null)
                    {
                        hasTrigger = false;
                        break;
                    }
                    var res = tableTrigger.Validate(this);
                    if (res == ErrorCodes.Succes)
                        res = tableTrigger.UpdateBefore(this);
                    if (res != ErrorCodes.Succes)
                        return Task.FromResult(res);

                    TableHook.TriggerHook(TableHookAction.UpdateBefore, record);
                }
            }

            if (Deletes != null & hasTrigger)
            {
                foreach (var record in Deletes)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger == null)
                    {
                        hasTrigger = false;
                        break;
                    }
                    var res = tableTrigger.DeleteBefore(this);
                    if (res != ErrorCodes.Succes)
                        return Task.FromResult(res);

                    TableHook.TriggerHook(TableHookAction.DeleteBefore, record);
                }
            }

            var t = call(cs, callFormat, CacheUpdateAction.none, NumberOfRecords, Deletes);
            if (hasEventHandler)
                callEvent(t, Inserts, Updates, Deletes);

            if (Inserts != null & hasTrigger)
            {
                foreach (var record in Inserts)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.InsertAfter(this);

                    TableHook.TriggerHook(TableHookAction.InsertAfter, record);
                }
            }

            if (Updates != null & hasTrigger)
            {
                foreach (var record in Updates)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.UpdateAfter(this);

                    TableHook.TriggerHook(TableHookAction.UpdateAfter, record);
                }
            }

            if (Deletes != null & hasTrigger)
            {
                foreach (var record in Deletes)
                {
                    var tableTrigger = record as ITableTrigger;
                    if (tableTrigger != null)
                        tableTrigger.DeleteAfter(this);

                    TableHook.TriggerHook(TableHookAction.DeleteAfter, record);
                }
            }
            return t;
        }

        private void UpdateCache(IEnumerable<TorlatecBaseEntity> rows, CacheUpdateAction action, string OrgKey = null)
        {
            if (rows == null)
                return;

            int classId = 0;
            SQLCache cache = null;

            foreach (var rec in rows)
            {
                if (!(rec is Torlatec.Common.IdKey))
                    return;

                if (cache == null)
                {
                    classId = rec.ClassId();
                    cache = CompanyEntity.GetCache(rec);
                    if (cache == null)
                        break;
                }

                if (classId != rec.ClassId())
                    continue;

                UpdateCache(cache, rec, action, OrgKey);
            }
            ForcePrimarySQL = false;
        }

        internal static void UpdateCache(SQLCache Cache, TorlatecBaseEntity rec, CacheUpdateAction action, string OrgKey = null)
        {
            if (rec is IdKey idKey)
            {
                switch (action)
                {
                    case CacheUpdateAction.delete:
                        Cache.Delete(idKey);
                        break;
                    case CacheUpdateAction.add:
                        Cache.Add(idKey);
                        break;
                    case CacheUpdateAction.update:
                        if (!Cache.Update(idKey, OrgKey))
                        {
                            if (OrgKey != null) // We need to add it to the cache in case user has more data than he has cached
                                Cache.Add(idKey);
                        }
                        break;
                }
            }
        }
    }
}
