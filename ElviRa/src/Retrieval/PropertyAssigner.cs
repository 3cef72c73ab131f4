/*
 * Wraps one reflected property as getter and setter delegates plus a type conversion, all built
 * once in the constructor. Set converts the incoming value before assigning it, and Get reads the
 * value back as a string.
 */
using System;
using System.Reflection;
using ElviRa.Utility.Extensions;

namespace ElviRa.Retrieval {
    public class PropertyAssigner<T> {
        protected readonly Action<T, object> _set;
        protected readonly Func<object, object> _convert;
        protected readonly Func<T, object> _get;

        public string PropertyName { get; private set; }

        public PropertyAssigner(PropertyInfo propertyInfo) {
            PropertyName = propertyInfo.FullName();
            _set = propertyInfo.SetterDelegate<T, object>();
            _get = propertyInfo.GetterDelegate<T, object>();
            _convert = MapConversionHelper.GetTypeConversion(propertyInfo.PropertyType);
        }

        public void Set(T t, object value) {
            try {
                // Failures from the conversion or the setter are rethrown with the property name,
                // keeping the original exception as the inner one.
                _set(t, _convert(value));
            }
            catch(Exception ex) {
                throw new Exception("Cannot assign property " + PropertyName, ex);
            }
        }

        public string Get(T t) {
            var getValue = _get(t);
            // A null property value gives null rather than an empty string.
            return getValue?.ToString();
        }

    }
}
