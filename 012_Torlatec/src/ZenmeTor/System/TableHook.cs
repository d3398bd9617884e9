/*
 * Keeps a registry of table hooks grouped by entity class id and dispatches insert, update and
 * delete notifications to them by reflection. Subscribe and Unsubscribe create a throwaway T to
 * read its ClassId and add or remove the hook in that id's list. TriggerHook is called with an
 * entity, finds the list for the entity's class id, and invokes the method whose name matches the
 * action on each hook whose ITableHook<T> accepts the entity's runtime type. The registry is
 * static and shared, while the singleton Instance only exposes subscription.
 */
using Torlatec.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZenmeTor.System
{
    public class TableHook
    {
        public static TableHook Instance { get; } = new TableHook();

        /// <summary>
        /// This map is null until the first subscription and maps a class id to a
        /// List&lt;object&gt; of hooks.
        /// </summary>
        static Dictionary<int, object> _tableHooks;
        private TableHook() { }

        /// <summary>
        /// Returns the T of the first ITableHook&lt;T&gt; the object implements, or null if it
        /// implements none.
        /// </summary>
        public static Type GetHookedEntityType(object hookInstance)
        {
            var interfaces = hookInstance.GetType().GetInterfaces();
            Type tableHookIntfc = interfaces.FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ITableHook<>));
            return tableHookIntfc?.GetGenericArguments()[0];
        }

        public void SubscribeTableHook<T>(ITableHook<T> hook)
            where T : TorlatecBaseEntity
        {
            // Activator needs a public parameterless constructor on T. The instance exists only to
            // obtain its ClassId.
            if (Activator.CreateInstance(typeof(T)) is TorlatecBaseEntity instance)
            {
                if (_tableHooks == null)
                    _tableHooks = new Dictionary<int, object>();

                var type = instance.ClassId();
                if (!_tableHooks.TryGetValue(type, out object list))
                {
                    list = new List<object>();
                    _tableHooks[type] = list;
                }

                // A hook already in the list, compared with Contains, is not added twice.
                if (list is List<object> l && !l.Contains(hook))
                    l.Add(hook);
            }
        }

        public void UnsubscribeTableHook<T>(ITableHook<T> hook)
            where T : TorlatecBaseEntity
        {
            if (Activator.CreateInstance(typeof(T)) is TorlatecBaseEntity instance)
            {
                var type = instance.ClassId();
                if (_tableHooks != null && _tableHooks.TryGetValue(type, out object list))
                {
                    if (list is List<object> l)
                    {
                        l.Remove(hook);
                        // An emptied list is dropped so that later lookups for this id find
                        // nothing.
                        if (l.Count == 0)
                            _tableHooks.Remove(type);
                    }
                }
            }
        }

        static internal bool TriggerHook(TableHookAction action, TorlatecBaseEntity instance)
        {
            // A null map means nothing was ever subscribed, so the method returns false without
            // any lookup.
            return _tableHooks != null && _TriggerHook(action, instance);
        }

        static internal bool TriggerHook(TableHookAction action, TorlatecBaseEntity instance, TorlatecBaseEntity original)
        {
            return _tableHooks != null && _TriggerHook(action, instance, original);
        }

        static bool _TriggerHook(TableHookAction action, TorlatecBaseEntity instance, TorlatecBaseEntity original = null)
        {
            if (_tableHooks.TryGetValue(instance.ClassId(), out var hooks) && hooks is List<object> hookList)
            {
                var instanceType = instance.GetType();
                bool triggered = false;
                // A snapshot is iterated so that a hook which subscribes or unsubscribes during
                // its callback does not modify the list being enumerated.
                foreach (var hookInstance in hookList.ToArray())
                {
                    // A hook implementing ITableHook<Base> matches an entity of a derived type,
                    // because Base.IsAssignableFrom(Derived) is true.
                    var hookIntfc = hookInstance.GetType().GetInterfaces()
                                        .FirstOrDefault(i => i.IsGenericType
                                            && i.GetGenericTypeDefinition() == typeof(ITableHook<>)
                                            && i.GetGenericArguments()[0].IsAssignableFrom(instanceType)); // Check is instance is assignable to ITableHook<T>
                    if (hookIntfc != null)
                    {
                        // The method is looked up by the enum member's name, so InsertBefore calls
                        // a method named InsertBefore. If no such method exists the call is
                        // skipped, but the hook still counts as triggered.
                        var method = hookIntfc.GetMethod(action.ToString());
                        switch (action)
                        {
                            case TableHookAction.InsertBefore:
                            case TableHookAction.InsertAfter:
                            case TableHookAction.UpdateBefore:
                            case TableHookAction.UpdateAfter:
                            case TableHookAction.DeleteBefore:
                            case TableHookAction.DeleteAfter:
                                method?.Invoke(hookInstance, new TorlatecBaseEntity[] { instance });
                                break;
                            case TableHookAction.UpdateBeforeOriginal:
                            case TableHookAction.UpdateAfterOriginal:
                                // original is null when this path is reached through the
                                // two-argument TriggerHook.
                                method?.Invoke(hookInstance, new TorlatecBaseEntity[] { instance, original });
                                break;
                        }
                        triggered = true;
                    }
                }
                // Returns true if at least one hook had a matching interface.
                return triggered;
            }
            return false;
        }
    }
}
