/*
 * Declares hook and trigger contracts around insert, update and delete. TableHookAction names
 * eight points, and ITableHook<T> has one method for each name, taking the typed entity; the
 * Original variants also take the original record. ITableTrigger works through a CrudAPI instead.
 * Its Validate and Before methods return ErrorCodes, while Init, OnCopy and the After methods
 * return nothing.
 */
using Torlatec.Common;

namespace ZenmeTor.System
{
    public enum TableHookAction
    {
        InsertBefore, InsertAfter, UpdateBefore, UpdateAfter, UpdateBeforeOriginal, UpdateAfterOriginal, DeleteBefore, DeleteAfter
    }

    public interface ITableHook<T> where T : TorlatecBaseEntity
    {
        void InsertBefore(T instance); 
        void InsertAfter(T instance);
        void DeleteBefore(T instance);
        void DeleteAfter(T instance);
        void UpdateBefore(T instance); 
        void UpdateAfter(T instance);
        void UpdateBeforeOriginal(T instance, T original);
        void UpdateAfterOriginal(T instance, T original);
    }

    public interface ITableTrigger
    {
        ErrorCodes Validate(CrudAPI api);
        void Init(CrudAPI api);
        void OnCopy(CrudAPI api);
        ErrorCodes InsertBefore(CrudAPI api);
        void InsertAfter(CrudAPI api);
        ErrorCodes DeleteBefore(CrudAPI api);
        void DeleteAfter(CrudAPI api);
        ErrorCodes UpdateBefore(CrudAPI api);
        void UpdateAfter(CrudAPI api);

        ErrorCodes UpdateBefore(CrudAPI api, TorlatecBaseEntity original);
        void UpdateAfter(CrudAPI api, TorlatecBaseEntity original);
    }

}
