/*
 * Keeps a registry of named instances per type so a name read from storage maps back to one shared
 * object. Register files an instance under its type and name, Find looks it up, and
 * TypedLookupItem lets a subclass create and fetch its own values with typed results.
 */
using System;
using System.Collections.Generic;

namespace FenviNia
{
    class LookupItem
    {
        private static Dictionary<Type, Dictionary<string, LookupItem>> _allEnumValues = new Dictionary<Type, Dictionary<string, LookupItem>>();

        private string _name;
        internal string GetName() { return _name; }

        protected LookupItem() { }

        protected void Register(Type t, string name)
        {
            Dictionary<string, LookupItem> mine;

            if (_allEnumValues.ContainsKey(t))
                mine = _allEnumValues[t];
            else
            {
                mine = new Dictionary<string, LookupItem>();
                _allEnumValues.Add(t, mine);
            }
            _name = name;
            // Dictionary.Add throws if the same name is registered twice for one type, and Find
            // throws when the type or name was never registered.
            mine.Add(name, this);
        }

        static internal LookupItem Find(Type t, string name)
        {
            return _allEnumValues[t][name];
        }
    }


    class TypedLookupItem<T> : LookupItem where T : TypedLookupItem<T>, new()
    {

        protected static T CreateNamed(string name)
        {
            T enm = new T();
            enm.Register(typeof(T), name);
            return enm;
        }
        protected TypedLookupItem() { }

        static internal T Get(string name)
        {
            object o = Find(typeof(T), name);
            return (T)o;
        }

    }
}
