/*
 * Defines typed parameter holders. ParamBase is an empty common base, ValueParam<T> stores one
 * Value, and the subclasses fix T to string, int, decimal, DateTime or RegistryEntry. Each
 * subclass has a public parameterless constructor that supplies a default (null, 0, 0m, the
 * current time, null) and an internal constructor that takes the value.
 */
namespace FenviNia {
    
    
    internal class ParamBase {
    }
    
    internal class ValueParam<T> : FenviNia.ParamBase {
        
        internal T Value;
        
        internal ValueParam(T value) {
            this.Value = value;
        }
    }
    
    
    internal class StringParam : FenviNia.ValueParam<string> {
        
        public StringParam() : 
                base(null) {
        }
        
        internal StringParam(string value) : 
                base(value) {
        }
    }
    
    
    internal class IntParam : FenviNia.ValueParam<int> {
        
        public IntParam() : 
                base(0) {
        }
        
        internal IntParam(int value) : 
                base(value) {
        }
    }
    
    
    internal class DecimalParam : FenviNia.ValueParam<decimal> {
        
        public DecimalParam() : 
                base(new decimal(0)) {
        }
        
        internal DecimalParam(decimal value) : 
                base(value) {
        }
    }
    
    
    internal class DateParam : FenviNia.ValueParam<System.DateTime> {
        
        /// <summary>
        /// The default is DateTime.Now in local time at construction, so two default instances made
        /// at different moments hold different values.
        /// </summary>
        public DateParam() : 
                base(System.DateTime.Now) {
        }
        
        internal DateParam(System.DateTime value) : 
                base(value) {
        }
    }
    
    
    internal class EntityParam : FenviNia.ValueParam<RegistryEntry> {
        
        public EntityParam() : 
                base(null) {
        }
        
        internal EntityParam(RegistryEntry value) : 
                base(value) {
        }
    }
    
    
    /// <summary>
    /// J must derive from StringEnum&lt;J&gt; and have a public parameterless constructor, and the
    /// value passed in is stored in the inherited RegistryEntry Value.
    /// </summary>
    internal class TypedEntityParam<J> : FenviNia.EntityParam
        where J : StringEnum<J>, new() {
        
        public TypedEntityParam() : 
                base(null) {
        }
        
        internal TypedEntityParam(StringEnum<J> value) : 
                base(value) {
        }
    }
}
