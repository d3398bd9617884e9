using Torlatec.Common;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PosPlugin.Models.Interfaces
{
    /// <summary>
    /// Fetch takes a master entity and requires T to be a Torlatec entity class with a
    /// parameterless constructor.
    /// </summary>
    internal interface IDataApi
    {
        Task<IEnumerable<T>> Get<T>();
        Task<IEnumerable<T>> Fetch<T>(TorlatecBaseEntity master) where T : class, TorlatecBaseEntity, new();
        Task<ErrorCodes> Save(IEnumerable<TorlatecBaseEntity> entities);
    }
}
