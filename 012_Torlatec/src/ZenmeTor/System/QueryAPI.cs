/*
 * Sends query and cache-refresh calls for one company session and turns each reply into an entity
 * array, a lazy sequence, or in-place updates of the company caches. Every remote call starts with
 * InitCall and one of the guid properties, then writes its arguments in a fixed order. PackWhere
 * is the shared encoder for the entity type, the master records and the where/order nodes, and it
 * can return a Sorter that orders results on the client after unpacking. The Task methods complete
 * a TaskCompletionSource in a continuation; on failure they set _LastError and then return null or
 * fault, depending on ReturnNullOnException. The Sync methods block on the same calls. UpdateCache
 * sends each loaded cache's load time, and respond merges the returned rows into those caches.
 */
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Collections;
using System.Collections.Generic;
using Torlatec.DataModel;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using ZenmeTor.Service;
using System.Threading.Tasks;
using System.Reflection;
using System.ServiceModel.Channels;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;

namespace ZenmeTor.System
{
    public class QueryAPI : BaseAPI
    {
        /// <summary>
        /// Each property builds a new Guid from fixed constructor arguments on every read. The
        /// methods below pass one to InitCall to choose which remote call the stream starts.
        /// </summary>
        static public Guid ValidateGuid { get { return new Guid(3214108289, 49297, 17792, 170, 212, 104, 109, 198, 218, 246, 49); } }
        static public Guid GetKeyValuesGuid { get { return new Guid(3806029190, 42028, 17292, 128, 122, 243, 33, 165, 145, 148, 51); } }
        static public Guid QueryGuid { get { return new Guid(434677332, 60277, 18624, 191, 49, 245, 8, 172, 141, 183, 146); } }
        static public Guid QueryMasterDetailGuid { get { return new Guid(695229294, 17487, 17877, 182, 125, 248, 62, 52, 138, 17, 13); } }

        /// <summary> The maximum version of the protocol the client supports (this is bumped up when protocol changes) </summary>
        public override byte Version { get { return 3; } }

        /// <summary>
        /// When true, a failed async call completes its task with null (ErrorCodes.Exception in
        /// respond) instead of faulting it. _LastError is set to ErrorCodes.Exception either way.
        /// The Sync methods never read this flag, so their exceptions always reach the caller.
        /// </summary>
        public bool ReturnNullOnException;
        /// <summary>
        /// Query and QuerySync read this to decide whether an unfiltered query on an IdKey entity
        /// also refreshes the company cache. Query also passes its negation to UnpackCompression.
        /// </summary>
        public bool UpdateCacheOnQuery;
        /// <summary>
        /// When false, a cache-refreshing query swaps the requested type for the one
        /// CompanyEntity.GetUserType returns and copies the results back to the requested type.
        /// When true, the requested type is sent unchanged.
        /// </summary>
        public bool KeepTypeInQuery;
        /// <summary>
        /// Passed to PackWhere, where it changes the leading mode byte from 0 or 1 to 2 or 3.
        /// PackWhere drops it for a query whose class id differs from a non-zero UpdatedTableId.
        /// </summary>
        public bool ForcePrimarySQL;

        /// <summary>
        /// Method for setting submasters entities on a child object
        /// </summary>
        /// <param name="Child">The child type</param>
        /// <param name="MasterEntities">A list of entities for all masters</param>
        public void SetMaster(TorlatecChildEntity Child, IEnumerable<TorlatecBaseEntity> MasterEntities)
        {
            // A null child makes this a no-op. Query passes SelectType as TorlatecChildEntity,
            // which is null for entities that are not child entities.
            if (Child == null)
                return;

            // Masters are applied in the order given, one SetMaster call each, null entries
            // included. With no list, the company entity itself becomes the master.
            if (MasterEntities != null)
                foreach (var selectmaster in MasterEntities)
                    Child.SetMaster(selectmaster);
            else
                Child.SetMaster(CompanyEntity);
        }

        /// <summary>
        /// Compared with the queried class id in PackWhere. When it is non-zero and different,
        /// ForcePrimarySQL is ignored for that query.
        /// </summary>
        protected int UpdatedTableId;

        /// <summary>
        /// Holds the in-flight Call task of the latest Query or master-detail Query, and is reset
        /// to null when that call's continuation runs. QueryReader and the Sync methods leave it
        /// untouched.
        /// </summary>
        public Task BaseQueryTask;

        public QueryAPI(BaseAPI api) : base(api)
        {
            // Both constructors copy the default from TorlatecConnection, so changing
            // UpdateCacheOnQuery afterwards affects only this instance.
            UpdateCacheOnQuery = TorlatecConnection.UpdateCacheOnQuery;
        }

        public QueryAPI(Session session, Company CompanyEntity) : base(session, CompanyEntity)
        {
            UpdateCacheOnQuery = TorlatecConnection.UpdateCacheOnQuery;
        }

        #region GetCache
        public Torlatec.Common.SQLTableCache<T> GetCache<T>() where T : class, TorlatecBaseEntity, Torlatec.Common.IdKey, new()
        {
            // Only reads a cache that is already loaded and never starts a load. When nothing is
            // loaded for typeof(T), the result is null instead of an empty wrapper.
            var ok = CompanyEntity.GetCache(typeof(T));
            return ok == null ? null : new Torlatec.Common.SQLTableCache<T>(ok);
        }

        public Torlatec.Common.SQLCache GetCache(Type ObjectType)
        {
            return CompanyEntity.GetCache(ObjectType);
        }

        public void LoadCacheInBackground(Type ObjectType)
        {
            // A load is started only when no cache exists for the type, and this method does not
            // wait for it to finish.
            if (CompanyEntity.GetCache(ObjectType) == null)
                CompanyEntity.LoadCache(ObjectType, this);
        }

        public Task<Torlatec.Common.SQLCache> LoadCache(Type ObjectType)
        {
            return LoadCache(ObjectType, false);
        }

        public Task<Torlatec.Common.SQLCache> LoadCache(Type ObjectType, bool force)
        {
            var cache = CompanyEntity.GetCache(ObjectType);
            // force reloads even an existing cache. Without it, an existing cache is handed back
            // through an already completed task, so callers can await both paths the same way.
            if (cache == null | force)
                return CompanyEntity.LoadCache(ObjectType, this, force);
            var tcsx = new TaskCompletionSource<Torlatec.Common.SQLCache>();
            tcsx.SetResult(cache);
            return tcsx.Task;
        }

        public Task<Torlatec.Common.SQLTableCache<T>> LoadCache<T>() where T : class, TorlatecBaseEntity, Torlatec.Common.IdKey, new()
        {
            return LoadCache<T>(false);
        }

        public Task<Torlatec.Common.SQLTableCache<T>> LoadCache<T>(Boolean force) where T : class, TorlatecBaseEntity, Torlatec.Common.IdKey, new()
        {
            // RunContinuationsAsynchronously stops code awaiting this task from running inline
            // inside the continuation that completes it.
            var tcs = new TaskCompletionSource<Torlatec.Common.SQLTableCache<T>>(TaskCreationOptions.RunContinuationsAsynchronously);
            var ok = CompanyEntity.GetCache(typeof(T));
            // With a cache already loaded and no force, the task completes at once with a typed
            // wrapper and no load is started.
            if (ok != null && !force)
                tcs.SetResult(new Torlatec.Common.SQLTableCache<T>(ok));
            else
            {
                var t = CompanyEntity.LoadCache(typeof(T), this, force);
                // A load that has already completed is read at once instead of through a
                // continuation. A null cache gives a null result, not a wrapper.
                if (t.IsCompleted)
                {
                    if (t.Result != null)
                        tcs.SetResult(new Torlatec.Common.SQLTableCache<T>(t.Result));
                    else
                        tcs.SetResult(null);
                }
                else
                    t.ContinueWith(e =>
                    {
                        // A faulted load records the error and then, according to
                        // ReturnNullOnException, yields null or the load's AggregateException.
                        if (e.IsFaulted)
                        {
                            _LastError = ErrorCodes.Exception;
                            if (ReturnNullOnException)
                                tcs.TrySetResult(null);
                            else
                                tcs.TrySetException(e.Exception);
                        }
                        else
                        {
                            if (e.Result != null)
                                tcs.SetResult(new Torlatec.Common.SQLTableCache<T>(e.Result));
                            else
                                tcs.SetResult(null);
                        }
                    }, TaskContinuationOptions.None);
            }
            return tcs.Task;
        }
        #endregion

        internal static void StreamType(CustomWriter w, Type TableType)
        {
            // Only the short type Name goes onto the stream, without namespace, so the receiving
            // side sees just that name.
            w.write(TableType.Name);
        }

        internal static void StreamTypeAndRecord(CustomWriter w, Torlatec.Common.TorlatecBaseEntity record)
        {
            // The base entity type's name is written before the record, so a reader meets the type
            // first and then the fields.
            StreamType(w, record.BaseEntityType());
            w.ToStream(record);
        }

        /// <summary> Validate a keystring </summary>
        /// <param name="KeyStr">The key string to check</param>
        /// <param name="TableType"></param>
        /// <returns></returns>
        public Task<ErrorCodes> ValidateKeyStr(string KeyStr, Type TableType)
        {
            // Writes the table type name, then the key string. CallErrorCode turns the reply into
            // an ErrorCodes value.
            var cs = InitCall(ValidateGuid);
            StreamType(cs, TableType);
            cs.write(KeyStr);
            return CallErrorCode(cs);
        }

        internal Task<byte[]> CallKeyValues(Type TableType, int MaxRecords, string Filter)
        {
            // Writes the type name, the record limit and the filter string in that order and
            // returns the raw reply. GetKeyValues decodes it.
            var cs = InitCall(GetKeyValuesGuid);
            StreamType(cs, TableType);
            cs.writeNum(MaxRecords);
            cs.write(Filter);
            return Call(cs);
        }

        public Task<KeyNamePair[]> GetKeyValues(Type TableType, int MaxRecords, string Filter)
        {
            // Unlike the query methods, this TaskCompletionSource has no
            // RunContinuationsAsynchronously option, so continuations of the returned task may run
            // inline on the completing thread.
            var tcs = new TaskCompletionSource<KeyNamePair[]>();
            CallKeyValues(TableType, MaxRecords, Filter).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    if (ReturnNullOnException)
                        tcs.TrySetResult(null);
                    else
                        tcs.TrySetException(e.Exception);
                    // Returning here keeps a faulted call from reaching e.Result, which would
                    // rethrow its exception.
                    return;
                }
                var d = unpack(e.Result);
                // When unpack yields null, the result is null rather than an empty array.
                // Otherwise StreamingManager.ToArray builds KeyNamePair records for this company.
                var lst = d != null ? (KeyNamePair[])StreamingManager.ToArray(typeof(KeyNamePair), d, 94, CompanyId) : null;
                tcs.TrySetResult(lst);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                // This handler applies the same null-or-fault rule to an exception passed to
                // OnThrow. TrySet calls turn a second completion attempt into a no-op instead of
                // throwing.
                _LastError = ErrorCodes.Exception;
                if (ReturnNullOnException)
                    tcs.TrySetResult(null);
                else
                    tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Orders entities by public properties or fields read through reflection, checked in the
        /// order they were added. The first member whose values differ decides the order. Query and
        /// QuerySync pass it to Array.Sort after unpacking.
        /// </summary>
        public class Sorter : IComparer
        {
            public bool HasSorting { get { return sortingProperties.Count > 0; } }
            /// <summary>
            /// Each entry holds either propInfo or fieldInfo, never both; Compare reads whichever
            /// one is set.
            /// </summary>
            readonly List<props> sortingProperties;
            private readonly Type TableType;
            class props
            {
                public FieldInfo fieldInfo;
                public PropertyInfo propInfo;
                public bool Ascending;
            }

            public Sorter(Type TableType)
            {
                sortingProperties = new List<props>();
                this.TableType = TableType;
            }

            /// <summary>
            /// props is enumerated once and each PropValuePair goes through Add, so its Descending
            /// flag sets the direction of that key.
            /// </summary>
            public Sorter(Type TableType, IEnumerable<PropValuePair> props) : this(TableType)
            {
                foreach (var x in props)
                    Add(x);
            }

            public void Add(PropValuePair Sort)
            {
                Add(Sort.Prop, Sort.Descending);
            }

            public void Add(string Property, bool Descending = false)
            {
                // Lookup order is a public property, then a public field of the same name, then a
                // public field with a leading underscore, so "Name" can match a field "_Name". A
                // name matching none of these is dropped silently and adds no key.
                var pInfo = TableType.GetProperty(Property);
                if (pInfo != null)
                    sortingProperties.Add(new props() { propInfo = pInfo, Ascending = !Descending });
                else
                {
                    var fInfo = TableType.GetField(Property);
                    if (fInfo == null)
                        fInfo = TableType.GetField('_' + Property);
                    if (fInfo != null)
                        sortingProperties.Add(new props() { fieldInfo = fInfo, Ascending = !Descending });
                }
            }

            /// <summary>
            /// Non-null values are cast to IComparable and compared directly, so they must be
            /// comparable with each other. In ascending order, nulls sort before non-null values;
            /// in descending order, after them. Two nulls tie, and the next key decides.
            /// </summary>
            public int Compare(object x, object y)
            {
                for (int i = 0; i < sortingProperties.Count; i++)
                {
                    var sortPropt = sortingProperties[i];
                    var propY = sortPropt.propInfo != null ? sortPropt.propInfo.GetValue(y, null) : sortPropt.fieldInfo.GetValue(y);
                    var propX = sortPropt.propInfo != null ? sortPropt.propInfo.GetValue(x, null) : sortPropt.fieldInfo.GetValue(x);
                    if (propX != null)
                    {
                        // propX set with propY null counts as x greater. For example, ascending
                        // with x="A" and y=null gives 1, so y sorts first.
                        var IComp = propY != null ? ((IComparable)propX).CompareTo(propY) : 1;
                        if (IComp != 0)
                            return sortPropt.Ascending ? IComp : -IComp;
                    }
                    else if (propY != null)
                    {
                        // Only x is null here, so x comes first when ascending and last when
                        // descending.
                        return sortPropt.Ascending ? -1 : 1;
                    }
                }
                // Equal on every key, or no keys at all, gives 0. Array.Sort is not stable, so
                // such records can come back in any order.
                return 0;
            }
        }

        /// <summary>
        /// Writes the query header shared by all query calls: a mode byte with the entity type,
        /// then the masters, then the where and order nodes. With LocalSort, OrderBy nodes stay out
        /// of the stream and are collected into the returned Sorter. Throws TorlatecException for
        /// more than 20 counted masters, more than 1000 nodes or OR entries, or a WhereClause
        /// string that fails the checks below. Nodes are changed in place: leading underscores are
        /// trimmed and range pairs are merged.
        /// </summary>
        public static Sorter PackWhere(StreamingManager cs, TorlatecBaseEntity SelectType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere, bool LocalSort = false, bool forcePrimarySQL = false, int UpdatedTableId = 0)
        {
            var Base = SelectType.ClassId();
            // ForcePrimarySQL survives only for the table that was just updated. For example,
            // UpdatedTableId 50 with a query on class id 23 sends the unforced mode, while
            // UpdatedTableId 0 keeps whatever was requested.
            if (forcePrimarySQL && UpdatedTableId != 0 && UpdatedTableId != Base)
                forcePrimarySQL = false;
            // The listed class ids send the whole SelectType record after its type name (mode 1,
            // or 3 when forced). Every other id sends only the base type name (mode 0, or 2 when
            // forced).
            switch (Base)
            {
                case 61:
                case 101:
                case 126:
                case 147:
                case 251:
                case 256:
                case 257:
                case 400:
                    cs.writeByte(forcePrimarySQL ? (byte)3 : (byte)1); // 1;
                    StreamTypeAndRecord(cs, SelectType);
                    break;
                default:
                    cs.writeByte(forcePrimarySQL ? (byte)2 : (byte)0); // 0;
                    StreamType(cs, SelectType.BaseEntityType());
                    break;
            }

            // The masters section is a zero byte for no masters, a one byte followed by a single
            // record, or a count followed by that many records.
            if (Masters == null)
                cs.writeByte0(); //  0;
            else
            {
                var Mastercount = 0;
                // A list holding exactly one entity, including the one-element arrays the Query
                // overloads build, takes the short form and skips the 20-master limit. A
                // one-element list holding null fails the pattern match and falls through to
                // counting, which writes 0.
                if (Masters is IList && ((IList)Masters).Count == 1 && ((IList)Masters)[0] is TorlatecBaseEntity method)
                {
                    cs.writeByte(1);
                    StreamTypeAndRecord(cs, method);
                } else {
                    // Null entries are neither counted nor written, so the count matches the
                    // records that follow. For example, {a, null, b} writes 2, then a and b.
                    // Masters is enumerated twice on this path.
                    foreach (TorlatecBaseEntity x in Masters)
                        if (x != null)
                            Mastercount++;
                    cs.writeNum(Mastercount);
                }

                if (Mastercount > 0)
                {
                    // The limit counts non-null masters only, and it is checked after the count
                    // has already been written to the stream.
                    if (Mastercount > 20)
                        throw new TorlatecException("Too many Masters");

                    foreach (TorlatecBaseEntity x in Masters)
                        if (x != null)
                            StreamTypeAndRecord(cs, x);
                }
            }
            Sorter sorter = null;
            if (PropWhere != null)
            {
                var propw = new PropValuePair[31]; // we have max 31 fields
                int count = 0;
                // Entries are handled in order and null entries are skipped. Kept nodes are copied
                // into propw and sent as one array at the end.
                foreach (PropValuePair w in PropWhere)
                {
                    if (w != null)
                    {
                        var prop = w.Prop;
                        // A where node on a property already seen is folded into that earlier node
                        // instead of being sent a second time.
                        if (w.Nodetype == Torlatec.Common.SelectType.WhereClause || w.Nodetype == Torlatec.Common.SelectType.WhereString)
                        {
                            // A where node without a property name is dropped.
                            if (string.IsNullOrEmpty(prop))
                                continue;
                            // The underscore is removed from the caller's own PropValuePair, so
                            // "_Name" and "Name" then merge as one property.
                            if (prop[0] == '_')
                                w.Prop = prop = prop.Remove(0, 1); // we do not want that call

                            bool found = false;
                            int k = count;
                            // The search walks backwards from the newest kept node, so a new
                            // condition joins the most recent earlier node with the same Prop.
                            while ((--k) >= 0)
                            {
                                var found_prop = propw[k];
                                if (found_prop.Prop == prop)
                                {
                                    var orList = found_prop.OrList;
                                    if (orList == null || orList.Count == 0)
                                    {
                                        // An earlier node without OR values simply adopts the new
                                        // node's list, and the new node is not stored.
                                        found_prop.OrList = w.OrList;
                                    }
                                    else if (w.OrList != null)
                                    {
                                        // A single new value can pair with the earlier node's last
                                        // value to form a range, but only while that last value
                                        // has no second bound yet.
                                        if (w.OrList.Count == 1)
                                        {
                                            var last = orList[orList.Count - 1];
                                            if (last.SecundaryObjectValue == null && last.SecundaryValue == null)
                                            {
                                                var comp = w.OrList[0].Opr;
                                                if (comp == CompareOperator.LessThanOrEqual || comp == CompareOperator.LessThan)
                                                {
                                                    // An upper bound merges when the earlier operator is
                                                    // two enum steps below it. The new value becomes the
                                                    // earlier node's second bound, and the new node is
                                                    // dropped.
                                                    if (last.Opr == (comp - 2))
                                                    {
                                                        var n = w.OrList[0];
                                                        last.SecundaryObjectValue = n.ObjectValue;
                                                        last.SecundaryValue = n.Value;
                                                        continue;
                                                    }
                                                }
                                                else if (comp == CompareOperator.GreaterThanOrEqual || comp == CompareOperator.GreaterThan)
                                                {
                                                    // A lower bound merges when the earlier operator is
                                                    // two enum steps above it. The earlier value moves
                                                    // to the second bound, and the new value and
                                                    // operator take the first place.
                                                    if (last.Opr == (comp + 2))
                                                    {
                                                        var n = w.OrList[0];
                                                        last.Opr = (CompareOperator)comp;
                                                        last.SecundaryObjectValue = last.ObjectValue;
                                                        last.SecundaryValue = last.Value;
                                                        last.ObjectValue = n.ObjectValue;
                                                        last.Value = n.Value;
                                                        continue;
                                                    }
                                                }
                                            }
                                        }

                                        // Otherwise the new OR values are appended. A List is
                                        // extended in place, any other collection is copied first,
                                        // and the combined list is stored back on the earlier
                                        // node.
                                        var lst = orList as List<PropValueNode> ?? orList.ToList();
                                        lst.AddRange(w.OrList);
                                        found_prop.OrList = lst;
                                        if (lst.Count > 1000)
                                            throw new TorlatecException("Too many OR/AND in where element");
                                    }

                                    found = true;
                                    break;
                                }
                            }
                            // A merged node is not stored again, so the combined condition keeps
                            // the position of its first occurrence.
                            if (found)
                                continue;
                            // A where node on a new property is checked against the same
                            // 1000-entry limit before it is stored.
                            if (w.OrList != null && w.OrList.Count > 1000)
                                throw new TorlatecException("Too many OR/AND in where element");
                        }
                        else if (w.Nodetype == Torlatec.Common.SelectType.Take || w.Nodetype == Torlatec.Common.SelectType.Skip)
                        {
                            // From this node on, OrderBy nodes are sent with the query instead of
                            // being collected locally. OrderBy nodes seen before the Take or Skip
                            // stay in the Sorter.
                            LocalSort = false;
                        }
                        else if (w.Nodetype == Torlatec.Common.SelectType.OrderBy)
                        {
                            // With local sorting, an OrderBy node goes only into a Sorter for
                            // SelectType's runtime type and is left out of the stream.
                            if (LocalSort)
                            {
                                if (sorter == null)
                                    sorter = new Sorter(SelectType.GetType());
                                sorter.Add(w);
                                continue;
                            }
                        }
                        // Every other kept node takes the next free slot in propw: non-where
                        // nodes, and where nodes on a property not seen before.
                        propw[count++] = w;
                        if (count > 1000)
                            throw new TorlatecException("Too many PropValuePair in query");

                        // A raw WhereClause string is checked unless NoCheck is set: first by
                        // parsing it against the entity type, then by the '=' test below.
                        if (w.Nodetype == Torlatec.Common.SelectType.WhereClause && !w.NoCheck && !String.IsNullOrEmpty(w.Arg))
                        {
                            try
                            {
                                // A one-element array of SelectType's runtime type gives Dynamic
                                // LINQ a typed source. Where parses Arg when called, with the
                                // IdKey test passed as parameter @0. Any parse failure is rethrown
                                // as TorlatecException, with the parse error as inner exception.
                                var fakelist = Array.CreateInstance(SelectType.GetType(), 1);
                                fakelist.SetValue(SelectType, 0);
                                fakelist.AsQueryable().Where(w.Arg, SelectType is Torlatec.Common.IdKey);
                            }
                            catch (Exception ex)
                            {
                                throw new TorlatecException("Use method 'PropValuePair.GenereteWhereElements()' instead of 'PropValuePair.GenereteWhere()'", ex);
                            }

                            // Throws when no second '=' appears at least two characters after the
                            // first. For example, in "Name=5" the first '=' is at 4 and the search
                            // from 6 finds none. An Arg with no '=' at all, or one starting with
                            // '=', passes this test.
                            var eq = w.Arg.IndexOf('=');
                            if (eq > 0 && w.Arg.IndexOf('=', Math.Min(eq + 2, w.Arg.Length)) < 0) // if second = not found on attempt on using string comparison
                                throw new TorlatecException("Use method 'PropValuePair.GenereteWhereElements()' instead of 'PropValuePair.GenereteWhere()'");
                        }
                    }
                }

                // The where section is a zero byte when nothing was kept, otherwise a one byte
                // followed by propw, whose unused trailing slots stay null.
                if (count > 0)
                {
                    cs.writeByte(1);
                    cs.ToStream(propw, false);
                }
                else
                    cs.writeByte0();
            }
            else
                cs.writeByte0();
            // A Sorter with no resolved keys is not returned, so callers sort only when at least
            // one key exists.
            return sorter != null && sorter.HasSorting ? sorter : null;
        }

        /// <summary>
        /// Sends one query, unpacks the reply into T[], applies any local Sorter and may refresh
        /// the company cache. When no user is logged in, the task completes at once with null and
        /// _LastError set to UserNotLoggedIn. Call and unpack failures follow
        /// ReturnNullOnException.
        /// </summary>
        public Task<T[]> Query<T>(T SelectType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, Torlatec.Common.TorlatecBaseEntity
        {
            if (!session._LoggendIn)
            {
                _LastError = ErrorCodes.UserNotLoggedIn;
                TaskCompletionSource<T[]> tcsx = new TaskCompletionSource<T[]>();
                tcsx.TrySetResult(null);
                return tcsx.Task;
            }

            var orgType = SelectType.GetType();
            bool newLoadType = false;
            // Only a full-table query on an IdKey entity refreshes the cache. Any master, any node
            // in PropWhere, or UpdateCacheOnQuery set to false turns it off. PropWhere is
            // enumerated here and again in PackWhere.
            var SetCache = Masters == null && (PropWhere == null || PropWhere.Count() == 0) && UpdateCacheOnQuery && SelectType is Torlatec.Common.IdKey;
            if (SetCache && !KeepTypeInQuery)
            {
                // When GetUserType returns a type, the query runs on a new instance of it, and the
                // results are copied back to orgType before they are returned.
                var newtype = CompanyEntity.GetUserType(orgType);
                if (newtype != null)
                {
                    SelectType = (T)Activator.CreateInstance(newtype);
                    newLoadType = true;
                }
            }
            var cs = InitCall(QueryGuid);
            // LocalSort is true here, so OrderBy nodes placed before any Take or Skip are sorted
            // on the client after unpacking.
            var sorter = PackWhere(cs, SelectType, Masters, PropWhere, true, ForcePrimarySQL, UpdatedTableId);

            TaskCompletionSource<T[]> tcs = new TaskCompletionSource<T[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var q = Call(cs);
            // Set before the continuation is attached, and reset by that continuation, so it stays
            // non-null only while this call is pending.
            BaseQueryTask = q;
            q.ContinueWith((e) =>
            {
                BaseQueryTask = null;
                if (!e.IsFaulted)
                {
                    try
                    {
                        // _checkWarning brackets SetMaster and the unpacking, and is cleared once
                        // both have succeeded.
                        _checkWarning = true;

                        // Masters are attached to SelectType before SelectType is passed to
                        // UnpackCompression.
                        if (Masters != null)
                            SetMaster(SelectType as TorlatecChildEntity, Masters);

                        var res = (T[])UnpackCompression(SelectType, (byte[])e.Result, null, !UpdateCacheOnQuery);
                        // The local sort runs before the cache update and before any copy back to
                        // the requested type, so both arrays come out sorted.
                        if (sorter != null && res != null)
                            Array.Sort(res, sorter);

                        _checkWarning = false;

                        // The non-short-circuit & evaluates both sides. With a null result, or no
                        // cache refresh, the array, possibly null, is returned unchanged.
                        if (res != null & SetCache)
                        {
                            // The caller receives a copy in its requested type, while the cache
                            // receives the user-type array. The result is set before UpdateCache
                            // runs, so awaiting code may resume while the cache is still being
                            // updated.
                            if (newLoadType)
                                tcs.TrySetResult((T[])Company.CopyArray(orgType, res));
                            else
                                tcs.TrySetResult(res);

                            CompanyEntity.UpdateCache(res);
                        }
                        else
                            tcs.TrySetResult(res);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        if (ReturnNullOnException)
                            tcs.TrySetResult(null);
                        else
                            tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    if (ReturnNullOnException)
                        tcs.TrySetResult(null);
                    else
                        tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            // callEvent runs right after the call starts, with the pending task and the original
            // arguments, not after the reply arrives.
            if (hasEventHandler)
                callEvent(tcs.Task, SelectType, Masters, PropWhere);
            return tcs.Task;
        }

        public Task<T[]> Query<T>(IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return Query<T>(new T(), null, PropWhere);
        }

        public Task<T[]> Query<T>(TorlatecBaseEntity Masters) where T : class, TorlatecBaseEntity, new()
        {
            // A null master becomes a null masters list rather than a list with a null entry, so
            // PackWhere writes the zero-byte masters form.
            return Masters != null ? Query(new T(), new TorlatecBaseEntity[] { Masters }, null) : Query(new T(), null, null);
        }

        public Task<T[]> Query<T>(TorlatecBaseEntity Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return Masters != null ? Query(new T(), new TorlatecBaseEntity[] { Masters }, PropWhere) : Query(new T(), null, PropWhere);
        }

        public Task<T[]> Query<T>(IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return Query(new T(), Masters, PropWhere);
        }

        public Task<T[]> Query<T>() where T : class, TorlatecBaseEntity, new()
        {
            return Query(new T(), null, null);
        }

        public Task<T[]> Query<T>(T SelectType, IEnumerable<TorlatecBaseEntity> Masters) where T : class, TorlatecBaseEntity
        {
            return Query(SelectType, Masters, null);
        }

        public Task<T[]> Query<T>(T SelectType) where T : class, TorlatecBaseEntity
        {
            return Query(SelectType, null, null);
        }

        public class MasterDetailParm
        {
            /// <summary>
            /// Carries the runtime master and child types to UnpackCompression for master-detail
            /// replies.
            /// </summary>
            public Type ChildType, MasterType;
        }

        /// <summary>
        /// Sends a master-detail query and returns TorlatecMasterDetail records. It uses the same
        /// login check, BaseQueryTask tracking, error handling and event call as the single-type
        /// Query, without cache refresh or local sorting.
        /// </summary>
        public Task<TorlatecMasterDetail[]> Query(TorlatecBaseEntity MasterType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> MasterWhere, TorlatecBaseEntity ChildType, IEnumerable<PropValuePair> ChildWhere, int Flags = 0)
        {
            TaskCompletionSource<TorlatecMasterDetail[]> tcs;
            if (!session._LoggendIn)
            {
                _LastError = ErrorCodes.UserNotLoggedIn;
                tcs = new TaskCompletionSource<TorlatecMasterDetail[]>();
                tcs.TrySetResult(null);
                return tcs.Task;
            }

            var cs = InitCall(QueryMasterDetailGuid);

            // The child section comes first, with no masters and LocalSort false, so its OrderBy
            // nodes go to the server. The Sorter PackWhere returns is always null here and is not
            // kept.
            PackWhere(cs, ChildType, null, ChildWhere, false, ForcePrimarySQL, UpdatedTableId);
            // The master section follows with its masters on PackWhere's defaults, so
            // ForcePrimarySQL does not apply to it. Flags closes the request.
            PackWhere(cs, MasterType, Masters, MasterWhere);
            cs.writeNum(Flags);

            tcs = new TaskCompletionSource<TorlatecMasterDetail[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            var q = Call(cs);
            BaseQueryTask = q;
            q.ContinueWith((e) =>
            {
                BaseQueryTask = null;
                if (!e.IsFaulted)
                {
                    try
                    {
                        // The runtime types of the two sample entities are passed on, not their
                        // declared types.
                        var mD = new MasterDetailParm() { MasterType = MasterType.GetType(), ChildType = ChildType.GetType() };
                        var unpacked = (TorlatecMasterDetail[])UnpackCompression(new TorlatecMasterDetail(), (byte[])e.Result, mD);
                        tcs.TrySetResult(unpacked);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        if (ReturnNullOnException)
                            tcs.TrySetResult(null);
                        else
                            tcs.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    if (ReturnNullOnException)
                        tcs.TrySetResult(null);
                    else
                        tcs.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(tcs.Task, MasterType, Masters, MasterWhere, ChildType, ChildWhere, Flags);
            return tcs.Task;
        }

        /// <summary>
        /// Returns the reply from UnpackCompressionReader as a sequence instead of an array. Unlike
        /// Query, it has no login check, no cache refresh, no BaseQueryTask tracking and no local
        /// sort. LocalSort is false, so OrderBy nodes are sent with the query.
        /// </summary>
        public Task<IEnumerable<T>> QueryReader<T>(T SelectType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, Torlatec.Common.TorlatecBaseEntity
        {
            var cs = InitCall(QueryGuid);
            PackWhere(cs, SelectType, Masters, PropWhere, false, ForcePrimarySQL, UpdatedTableId);
            var reader = new TaskCompletionSource<IEnumerable<T>>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith((e) =>
            {
                if (!e.IsFaulted)
                {
                    try
                    {
                        var recordList = (IEnumerable<T>)UnpackCompressionReader(SelectType.GetType(), (byte[])e.Result, null);
                        reader.TrySetResult(recordList);
                    }
                    catch (Exception ex)
                    {
                        _LastError = ErrorCodes.Exception;
                        if (ReturnNullOnException)
                            reader.TrySetResult(null);
                        else
                            reader.TrySetException(ex);
                    }
                }
                else
                {
                    _LastError = ErrorCodes.Exception;
                    if (ReturnNullOnException)
                        reader.TrySetResult(null);
                    else
                        reader.TrySetException(e.Exception);
                }
            }, TaskContinuationOptions.None);
            if (hasEventHandler)
                callEvent(reader.Task, SelectType, Masters, PropWhere);
            return reader.Task;
        }

        public Task<IEnumerable<T>> QueryReader<T>(IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return QueryReader<T>(new T(), null, PropWhere);
        }

        public Task<IEnumerable<T>> QueryReader<T>(TorlatecBaseEntity Masters) where T : class, TorlatecBaseEntity, new()
        {
            return Masters != null ? QueryReader<T>(new T(), new TorlatecBaseEntity[] { Masters }, null) : QueryReader<T>(new T(), null, null);
        }

        public Task<IEnumerable<T>> QueryReader<T>(TorlatecBaseEntity Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return Masters != null ? QueryReader<T>(new T(), new TorlatecBaseEntity[] { Masters }, PropWhere) : QueryReader<T>(new T(), null, PropWhere);
        }

        public Task<IEnumerable<T>> QueryReader<T>(IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return QueryReader(new T(), Masters, PropWhere);
        }

        public Task<IEnumerable<T>> QueryReader<T>() where T : class, TorlatecBaseEntity, new()
        {
            return QueryReader(new T(), null, null);
        }

        /// <summary>
        /// A blocking master-detail query with the same stream layout as the async overload.
        /// Exceptions from the call or from unpacking reach the caller directly, whatever
        /// ReturnNullOnException says.
        /// </summary>
        public TorlatecMasterDetail[] QuerySync(TorlatecBaseEntity MasterType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> MasterWhere, TorlatecBaseEntity ChildType, IEnumerable<PropValuePair> ChildWhere, int Flags = 0)
        {
            var cs = InitCall(QueryMasterDetailGuid);

            PackWhere(cs, ChildType, null, ChildWhere, false, ForcePrimarySQL, UpdatedTableId);
            PackWhere(cs, MasterType, Masters, MasterWhere);
            cs.WriteStream.writeNum(Flags);

            // GetAwaiter().GetResult() blocks until the reply arrives and rethrows a failure as
            // its original exception rather than an AggregateException.
            var resbyte = Call(cs).GetAwaiter().GetResult();
            var mD = new MasterDetailParm() { MasterType = MasterType.GetType(), ChildType = ChildType.GetType() };
            return (TorlatecMasterDetail[])UnpackCompression(new TorlatecMasterDetail(), resbyte, mD);
        }

        /// <summary>
        /// The blocking counterpart of Query, with the same cache and local-sort rules but no login
        /// check, no ReturnNullOnException handling, no BaseQueryTask and no event call.
        /// </summary>
        public T[] QuerySync<T>(T SelectType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity
        {
            var orgType = SelectType.GetType();
            bool newLoadType = false;
            var SetCache = Masters == null && (PropWhere == null || PropWhere.Count() == 0) && UpdateCacheOnQuery && SelectType is Torlatec.Common.IdKey;
            if (SetCache && !KeepTypeInQuery)
            {
                var newtype = CompanyEntity.GetUserType(orgType);
                if (newtype != null)
                {
                    SelectType = (T)Activator.CreateInstance(newtype);
                    newLoadType = true;
                }
            }
            var cs = InitCall(QueryGuid);
            var sorter = PackWhere(cs, SelectType, Masters, PropWhere, true, ForcePrimarySQL, UpdatedTableId);
            var resbyte = Call(cs).GetAwaiter().GetResult(); // only use Async methods, SOAP is an issue
            _checkWarning = true;

            if (Masters != null)
                SetMaster(SelectType as TorlatecChildEntity, Masters);

            var res = (T[])UnpackCompression(SelectType, resbyte, null);
            _checkWarning = false;

            // The cache is updated with the user-type array before the copy to orgType is made.
            // When a copy is made, only the copy is sorted, because the sort runs last.
            if (res != null)
            {
                if (SetCache)
                {
                    CompanyEntity.UpdateCache(res);
                    if (newLoadType)
                        res = (T[])Company.CopyArray(orgType, res);
                }

                if (sorter != null)
                    Array.Sort(res, sorter);
            }

            return res;
        }

        public T[] QuerySync<T>(IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return QuerySync(new T(), Masters, PropWhere);
        }

        public T[] QuerySync<T>() where T : class, TorlatecBaseEntity, new()
        {
            return QuerySync(new T(), null, null);
        }

        public IEnumerable<T> QueryReaderSync<T>(T SelectType, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity, new()
        {
            return QueryReaderSync(SelectType, null, PropWhere);
        }

        /// <summary>
        /// A blocking reader query. LocalSort is false, so OrderBy nodes are sent with the query,
        /// and the sequence is returned as UnpackCompressionReader builds it.
        /// </summary>
        public IEnumerable<T> QueryReaderSync<T>(T SelectType, IEnumerable<TorlatecBaseEntity> Masters, IEnumerable<PropValuePair> PropWhere) where T : class, TorlatecBaseEntity
        {
            var cs = InitCall(QueryGuid);
            PackWhere(cs, SelectType, Masters, PropWhere, false, ForcePrimarySQL, UpdatedTableId);
            var resbyte = Call(cs).GetAwaiter().GetResult(); // only use Async methods, SOAP is an issue
            var res = UnpackCompressionReader(SelectType.GetType(), resbyte, null);
            return (IEnumerable<T>)res;
        }

        /// <summary>
        /// Update the Pr company cach an cache for References in the companylayout
        /// </summary>
        /// <returns></returns>
        public Task<ErrorCodes> UpdateCache()
        {
            // A null type list sends only the load times of the fixed caches written at the end of
            // the request.
            return UpdateCache((IEnumerable<Type>)null);
        }

        /// <summary>
        /// Update the Pr company cach an cache for References in the companylayout
        /// </summary>
        /// <returns></returns>
        public Task<ErrorCodes> UpdateCache(IEnumerable<Torlatec.Common.IdKey> Lst)
        {
            // When no user is logged in, this returns a completed task with UserNotLoggedIn.
            if (!session._LoggendIn)
            {
                _LastError = ErrorCodes.UserNotLoggedIn;
                return RetErr(ErrorCodes.UserNotLoggedIn);
            }

            // The request is a list of (class id, cache load time) pairs ended by a zero byte, and
            // respond merges the returned rows. dict maps each user-table id written here to its
            // record, so respond can find that table's cache and row type.
            var cs = InitCall(new Guid(1031105655, 25690, 17896, 153, 198, 128, 231, 172, 71, 76, 144));
            var dict = new Dictionary<Int32, TableDataWithKey>();

            SQLCache sqlCache;
            if (Lst != null)
                foreach (var Rec in Lst)
                {
                    // A record is reported when its base type's cache is loaded and not empty.
                    // Only when no such cache exists is a TableDataWithKey record tried against
                    // its user-table cache.
                    if ((sqlCache = CompanyEntity.GetCache(((TorlatecBaseEntity)Rec).BaseEntityType())) != null)
                    {
                        if (sqlCache.Count > 0)
                        {
                            var cId = ((Torlatec.Common.IdKey)Rec).ClassId();
                            // The five skipped ids are exactly those written after the loop, so a
                            // listed record never sends any of them a second time.
                            switch (cId)
                            {
                                case 4:
                                case 23:
                                case 50:
                                case 51:
                                case 91:
                                    break;
                                default:
                                    cs.writeNum(cId);
                                    StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
                                    break;
                            }
                        }
                    }
                    else if (Rec is TableDataWithKey)
                    {
                        var tblData = (TableDataWithKey)Rec;
                        if ((sqlCache = CompanyEntity.GetUserTableCache(tblData.TableNo)) != null)
                        {
                            if (dict == null)
                                dict = new Dictionary<int, TableDataWithKey>();
                            // Keyed by GetClassIdSpecial, the same id that is written to the
                            // stream. A second record with the same id makes Dictionary.Add throw
                            // before anything is sent.
                            dict.Add(tblData.GetClassIdSpecial(), tblData);
                            cs.writeNum(tblData.GetClassIdSpecial());
                            StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
                        }
                    }
                }

            // These caches are reported whenever they are loaded, even when empty, whether or not
            // they were listed.
            if ((sqlCache = CompanyEntity.GetCache(typeof(InvItem))) != null)
            {
                cs.writeNum(23);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Debtor))) != null)
            {
                cs.writeNum(50);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Creditor))) != null)
            {
                cs.writeNum(51);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Torlatec.DataModel.Project))) != null)
            {
                cs.writeNum(91);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(GLAccount))) != null)
            {
                cs.writeNum(4);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            // The zero byte ends the list of id and time pairs.
            cs.writeByte0();

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith((e) =>
            {
                // respond decodes the reply in the continuation and completes tcs. Its failure
                // handling follows ReturnNullOnException.
                respond(tcs, e, dict);
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Update the company cach an cache for References in the companylayout
        /// </summary>
        /// <returns></returns>
        public Task<ErrorCodes> UpdateCache(IEnumerable<Type> Lst)
        {
            if (!session._LoggendIn)
            {
                _LastError = ErrorCodes.UserNotLoggedIn;
                return RetErr(ErrorCodes.UserNotLoggedIn);
            }

            // Same request as the record overload, built from types. A type reaching either branch
            // is instantiated through Activator, so it needs a public parameterless constructor.
            var cs = InitCall(new Guid(1031105655, 25690, 17896, 153, 198, 128, 231, 172, 71, 76, 144));
            var dict = new Dictionary<Int32, TableDataWithKey>();
            SQLCache sqlCache;
            if (Lst != null)
                foreach (var rec in Lst)
                {
                    if ((sqlCache = CompanyEntity.GetCache(rec)) != null)
                    {
                        if (sqlCache.Count > 0)
                        {
                            // A type whose instance is not IdKey is skipped without writing
                            // anything.
                            IdKey inst = Activator.CreateInstance(rec) as Torlatec.Common.IdKey;
                            if (inst != null)
                            {
                                var cId = inst.ClassId();
                                switch (cId)
                                {
                                    case 4:
                                    case 23:
                                    case 50:
                                    case 51:
                                    case 91:
                                        break;
                                    default:
                                        cs.writeNum(cId);
                                        StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
                                        break;
                                }
                            }
                        }
                    }
                    else if (rec.IsSubclassOf(typeof(TableDataWithKey)))
                    {
                        // Only subclasses of TableDataWithKey reach here, not the base type
                        // itself. The instance gets the company as master before TableNo is read.
                        var tblData = (TableDataWithKey)Activator.CreateInstance(rec);
                        tblData.SetMaster(CompanyEntity);
                        if ((sqlCache = CompanyEntity.GetUserTableCache(tblData.TableNo)) != null)
                        {
                            if (dict == null)
                                dict = new Dictionary<int, TableDataWithKey>();
                            dict.Add(tblData.GetClassIdSpecial(), tblData);

                            cs.writeNum(tblData.GetClassIdSpecial());
                            StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
                        }
                    }
                }

            // As in the record overload, the fixed caches follow the listed ones whenever they are
            // loaded.
            if ((sqlCache = CompanyEntity.GetCache(typeof(InvItem))) != null)
            {
                cs.writeNum(23);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Debtor))) != null)
            {
                cs.writeNum(50);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Creditor))) != null)
            {
                cs.writeNum(51);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(Torlatec.DataModel.Project))) != null)
            {
                cs.writeNum(91);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            if ((sqlCache = CompanyEntity.GetCache(typeof(GLAccount))) != null)
            {
                cs.writeNum(4);
                StreamingManager.writeSmallDateTime(sqlCache.Loaded, cs);
            }
            cs.writeByte0();

            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(cs).ContinueWith((e) =>
            {
                respond(tcs, e, dict);
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        /// <summary>
        /// Merges a cache-update reply into the company caches. The reply is a series of blocks,
        /// each a row count, an object id, and that many rows of row id plus fields; a zero count
        /// ends the series. Existing rows are updated in place, unknown row ids become new rows,
        /// and each block's cache gets a new load time.
        /// </summary>
        private void respond(TaskCompletionSource<ErrorCodes> tcs, Task<byte[]> e, Dictionary<int, TableDataWithKey> dict)
        {
            if (!e.IsFaulted)
            {
                try
                {
                    var data = unpack(e.Result);
                    // A null unpacked reply completes with ErrorCodes.Exception without setting
                    // _LastError.
                    if (data != null)
                    {
                        // _unpack wraps the data in a reader for this company, using the session's
                        // compression setting.
                        var Resp = _unpack(data, CompanyId, session.UseCompression);
                        int rowCount;
                        while ((rowCount = Resp.readInt32()) != 0)
                        {
                            Type cacheType = null;
                            SQLCache lst = null;
                            int objectType = (int)Resp.readNum();
                            // Ids above 65536 refer to user tables. For example, id 65541 reads
                            // user table 65541 - 65536 = 5, and its row type comes from the record
                            // stored in dict under 65541.
                            if (objectType > 65536)
                            {
                                TableDataWithKey dictEntry;
                                if (dict != null && dict.TryGetValue(objectType, out dictEntry))
                                {
                                    lst = CompanyEntity.GetUserTableCache(objectType - 65536);
                                    cacheType = dictEntry.GetType();
                                }
                            }
                            else
                            {
                                // Other ids map to a base type through ClassId2BaseType and use
                                // that type's company cache.
                                cacheType = Torlatec.ClientTools.DataModel.Global.ClassId2BaseType(objectType);
                                if (cacheType != null)
                                    lst = CompanyEntity.GetCache(cacheType);
                            }
                            // A block whose cache is not found stops the reading. Later blocks are
                            // not read, yet the task still completes with Succes.
                            if (lst == null)
                                break;

                            bool toSort = false;
                            // New rows in this block are created as the type GetUserTypeNotNull
                            // returns for cacheType.
                            cacheType = CompanyEntity.GetUserTypeNotNull(cacheType);
                            // t is taken from the first row of the block and reused for every
                            // later row, so all rows in one block are read with the same value.
                            int t = -1;
                            for (int i = 0; i < rowCount; i++)
                            {
                                int rowId = (int)Resp.readNum();
                                var row = lst.Get(rowId);
                                if (row != null)
                                {
                                    if (t < 0)
                                        t = ((TorlatecStreamableEntity)row).Version(94);
                                    var keyStr = row.KeyStr;
                                    ((TorlatecStreamableEntity)row).loadFields(Resp, t);
                                    // A changed KeyStr can put the row out of key order, so the
                                    // cache is resorted once after the whole block.
                                    if (keyStr != row.KeyStr)
                                        toSort = true;
                                }
                                else
                                {
                                    // A row id not yet in the cache gets a new instance, which is
                                    // filled from the stream and then added.
                                    row = (Torlatec.Common.IdKey)Activator.CreateInstance(cacheType);
                                    if (t < 0)
                                        t = ((TorlatecStreamableEntity)row).Version(94);
                                    ((TorlatecStreamableEntity)row).loadFields(Resp, t);
                                    lst.Add(row);
                                }
                            }
                            // The next UpdateCache request sends this UTC time back as the cache's
                            // load time.
                            lst.Loaded = DateTime.UtcNow;
                            if (toSort)
                                lst.Resort();
                        }
                        // The reader is released only after every block has been read.
                        Resp.Release();
                        tcs.SetResult(ErrorCodes.Succes);
                    }
                    else
                        tcs.SetResult(ErrorCodes.Exception);
                }
                catch (Exception ex)
                {
                    _LastError = ErrorCodes.Exception;
                    if (ReturnNullOnException)
                        tcs.TrySetResult(ErrorCodes.Exception);
                    else
                        tcs.TrySetException(ex);
                }
            }
            else
            {
                _LastError = ErrorCodes.Exception;
                if (ReturnNullOnException)
                    tcs.TrySetResult(ErrorCodes.Exception);
                else
                    tcs.TrySetException(e.Exception);
            }
        }

    }
}
