/*
 * Builds, once for each type T, a delegate that assigns a public instance property chosen by its
 * position in a name-sorted list of writable properties. The static constructor collects the
 * properties that have a public setter, orders them by name, stores the names for binary-search
 * lookup and emits a single dynamic method that switches on the index. Resolve the index with
 * IndexOf, then call SetValue with the target and the boxed value.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace ElviRa.Morpheus.Utility
{
    public static class PropertySetter<T>
    {
        private static readonly string[] _names;
        public static readonly Action<T, int, object> SetValue;

        static PropertySetter()
        {
            var properties = GetProperties();
            _names = GetNames(properties);
            SetValue = GenerateSetterMethod(properties);
        }

        private static Property[] GetProperties()
        {
            return typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetSetMethod() != null).Select(info => new Property(info))
                .OrderBy(property => property.Name).ToArray();
        }

        private static string[] GetNames(Property[] properties)
        {
            return new string[properties.Length].Initialize(i => properties[i].Name);
        }

        private static Action<T, int, object> GenerateSetterMethod(Property[] properties)
        {
            var n = properties.Length;
            var method = new DynamicMethod("Setter", null, new[] { typeof(T), typeof(int), typeof(object) }, true);
            var il = method.GetILGenerator();

            il.Emit(OpCodes.Ldarg_0);
            // The target and the value are both pushed before the switch, so each case only
            // converts the value and calls its own setter.
            il.Emit(OpCodes.Ldarg_2);

            var labels = new Label[n].Initialize(i => il.DefineLabel());

            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Switch, labels);
            // Any index outside 0..n-1, including a negative result from IndexOf, skips every case
            // and reaches this throw.
            il.ThrowException(typeof(IndexOutOfRangeException));

            for (var i = 0; i < n; ++i)
            {
                il.MarkLabel(labels[i]);
                properties[i].EmitSetValue(il);

                il.Emit(OpCodes.Ret);
            }

            return (Action<T, int, object>)method.CreateDelegate(typeof(Action<T, int, object>));
        }

        public static int IndexOf(string name) { return Array.BinarySearch(_names, name); }

        public static int Count { get { return _names.Length; } }

        public static string GetName(int index) { return _names[index]; }

        private class Property
        {
            public readonly string Name;
            private readonly Type Type;
            private readonly MethodInfo Setter;

            public Property(PropertyInfo info)
            {
                Name = info.Name;
                Type = info.PropertyType;
                Setter = info.GetSetMethod();
            }

            public void EmitSetValue(ILGenerator il)
            {
                // Unbox_Any unboxes value types and casts reference types to the property type, so
                // a value of the wrong type throws InvalidCastException.
                il.Emit(OpCodes.Unbox_Any, Type);
                il.Emit(OpCodes.Callvirt, Setter);
            }
        }
    }
}
