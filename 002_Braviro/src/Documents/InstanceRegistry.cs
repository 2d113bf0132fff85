/*
 * Gives each instance of a class deriving from InstanceRegistry<D> a sequential Index and keeps it
 * in a per-type list, so GetInstance(index) returns the instance created at that position.
 * ItemStyle uses this for its five static styles, which are added in declaration order. Each
 * closed generic type has its own static registries dictionary, so in practice it only ever holds
 * the key typeof(D).
 */
using System;
using System.Collections.Generic;
using Norletia;
using System.Data.Common;
using FenviNia;
using Documents;

namespace Documents
{
    class InstanceRegistry<D>
    {
        internal int Index = -1;

        public InstanceRegistry()
        {
            InstanceList list = GetList();
            // Index is the list count before the add, which is the instance's position in the
            // list.
            this.Index = list.Items.Count;
            list.Items.Add(this);
        }

        static InstanceList GetList()
        {
            InstanceList list = null;
            Type type = typeof(D);
            if (InstanceRegistry<D>.registries.ContainsKey(type))
            {
                list = InstanceRegistry<D>.registries[type];
            }
            else
            {
                list = new InstanceList();

                InstanceRegistry<D>.registries.Add(type, list);
            }
            return list;
        }

        internal static D GetInstance(int index)
        {
            // An index outside the list throws, and the cast expects only D instances to have been
            // added for this type.
            return (D)InstanceRegistry<D>.GetList().Items[index];
        }

        static Dictionary<Type, InstanceList> registries = new Dictionary<Type, InstanceList>();
    }

    class ItemStyle : InstanceRegistry<ItemStyle>
    {
        internal static ItemStyle StyleOne = new ItemStyle(), StyleTwo = new ItemStyle(), StyleThree = new ItemStyle(), StyleFour = new ItemStyle(), StyleFive = new ItemStyle();
    }

    class InstanceList
    {
        internal List<object> Items = new List<object>();
    }

    class TableInfo
    {
        internal int TableNumber = -1;
        internal string StaffCode = "";

        internal TableInfo(string _corSaint, int _numMesa)
        {
            this.StaffCode = _corSaint;
            this.TableNumber = _numMesa;
        }
    }
}
