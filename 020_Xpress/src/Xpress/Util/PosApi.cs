/*
 * Adapts a CrudAPI, built from a BaseAPI, to the plugin's IDataApi, serving cached tables,
 * master-scoped queries and saves.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PosPlugin.Models.Interfaces;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.Common;

namespace Xpress.Util;

internal class PosApi : IDataApi {
    private CrudAPI? _api = null;
    /// <summary>
    /// The parameterless constructor leaves _api null, so the other members depend on the BaseAPI
    /// constructor having been used.
    /// </summary>
    public PosApi() { }
    public PosApi(BaseAPI api) => _api = new CrudAPI(api);
    
    public async Task<IEnumerable<T>?> Get<T>() {
        // The cache is loaded only when GetCache returns null.
        var cache = _api.GetCache(typeof(T)) ?? await _api.LoadCache(typeof(T));
        return cache.GetRecords?.Cast<T>();
    }
    
    public async Task<IEnumerable<T>?> Fetch<T>(TorlatecBaseEntity? master) where T : class, TorlatecBaseEntity, new()
        => master is null ? await _api.Query<T>() : await _api.Query<T>(master);
    
    public async Task<ErrorCodes> Save(IEnumerable<TorlatecBaseEntity> entities) => await _api.Update(entities);
}
