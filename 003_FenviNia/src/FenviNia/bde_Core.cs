using System;
using System.Collections.Generic;

namespace FenviNia
{
    class RegistryBase
    {
        private static Dictionary<Type, Dictionary<string, RegistryBase>> _allEnumValues = new Dictionary<Type, Dictionary<string, RegistryBase>>();

        private string _name;
        internal string GetName() { return _name; }

        protected RegistryBase() { }

        protected void Register(Type t, string name)
        {
            Dictionary<string, RegistryBase> mine;

            if (_allEnumValues.ContainsKey(t))
                mine = _allEnumValues[t];
            else
            {
                mine = new Dictionary<string, RegistryBase>();
                _allEnumValues.Add(t, mine);
            }
            _name = name;
            mine.Add(name, this);
        }

        static internal RegistryBase Find(Type t, string name)
        {
            return _allEnumValues[t][name];
        }
    }


    class TypedRegistry<T> : RegistryBase where T : TypedRegistry<T>, new()
    {

        protected static T Create(string name)
        {
            T enm = new T();
            enm.Register(typeof(T), name);
            return enm;
        }
        protected TypedRegistry() { }

        static internal T Get(string name)
        {
            object o = Find(typeof(T), name);
            return (T)o;
        }

    }
}
