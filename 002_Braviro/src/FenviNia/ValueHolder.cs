/*
 * Wraps one typed value in a writable Value field, with subclasses for string, int, decimal,
 * DateTime and lookup items. Each parameterless constructor sets a starting value: null for
 * strings and lookups, 0 for int and decimal, and DateTime.Now for DateTimeHolder. EntityHolder<J>
 * narrows ObjectHolder's constructor to items of one TypedLookupItem type, but Value stays typed
 * as LookupItem.
 */
using System;

namespace FenviNia
{
    class ValueHolderBase
    {
    }

    class ValueHolder<T> : ValueHolderBase
    {
        internal T Value = default(T);

        internal ValueHolder(T value)
        {
            this.Value = value;
        }
    }

    class StringHolder : ValueHolder<string>
    {
        public StringHolder()
            : base(null)
        { 
        }

        internal StringHolder(string value)
            : base(value)
        { 
        }
    }

    class IntHolder : ValueHolder<int>
    {
        public IntHolder()
            : base(0)
        {
        }

        internal IntHolder(int value)
            : base(value)
        {
        }
    }

    class DecimalHolder : ValueHolder<decimal>
    {
        public DecimalHolder()
            : base(new decimal(0))
        {
        }

        internal DecimalHolder(decimal value)
            : base(value)
        {
        }
    }

    class DateTimeHolder : ValueHolder<DateTime>
    {
        /// <summary>
        /// The default is the local time at construction, not DateTime.MinValue.
        /// </summary>
        public DateTimeHolder()
            : base(DateTime.Now)
        {
        }

        internal DateTimeHolder(DateTime value)
            : base(value)
        {
        }
    }

    class ObjectHolder : ValueHolder<LookupItem>
    {
        public ObjectHolder()
            : base(null)
        {
        }

        internal ObjectHolder(LookupItem value)
            : base(value)
        {
        }
    }

    class EntityHolder<J> : ObjectHolder where J : TypedLookupItem<J>, new()
    {
        public EntityHolder()
            : base(null)
        {
        }

        internal EntityHolder(TypedLookupItem<J> item)
            : base(item)
        {
        }
    }
}
