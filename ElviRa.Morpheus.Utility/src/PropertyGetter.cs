/*
 * Builds, once for each type T, a delegate that reads a public instance property by its position
 * in a name-sorted list of readable properties. The static constructor collects the properties,
 * sorts them by name, keeps the names for lookup and emits one dynamic method that uses a switch
 * to jump to the matching getter. Callers resolve a name with IndexOf and then call GetValue with
 * that index.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace ElviRa.Morpheus.Utility
{
    public static class PropertyGetter<T>
    {
        private static readonly string[] _names;
        public static readonly Func<T, int, object> GetValue;

        static PropertyGetter()
        {
            var properties = GetProperties();
            _names = GetNames(properties);
            GetValue = GenerateGetterMethod(properties);
        }

        private static Property[] GetProperties()
        {
            return typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetGetMethod() != null).Select(info => new Property(info))
                .OrderBy(property => property.Name).ToArray();
        }

        private static string[] GetNames(Property[] properties)
        {
            return new string[properties.Length].Initialize(i => properties[i].Name);
        }

        private static Func<T, int, object> GenerateGetterMethod(Property[] properties)
        {
            var n = properties.Length;
            var method = new DynamicMethod("Getter", typeof(object), new[] { typeof(T), typeof(int) }, true);
            var il = method.GetILGenerator();

            // The instance is pushed before the switch, so every case already finds it on the
            // stack for the getter call.
            il.Emit(OpCodes.Ldarg_0);

            var labels = new Label[n].Initialize(i => il.DefineLabel());

            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Switch, labels);
            // Any index outside 0..n-1 falls through the switch to this throw.
            il.ThrowException(typeof(IndexOutOfRangeException));

            for (var i = 0; i < n; ++i)
            {
                il.MarkLabel(labels[i]);
                properties[i].EmitGetValue(il);

                il.Emit(OpCodes.Ret);
            }

            return (Func<T, int, object>)method.CreateDelegate(typeof(Func<T, int, object>));
        }

        /// <summary>
        /// This binary search works because _names is sorted. A name that is not present gives a
        /// negative result, and GetValue rejects it with IndexOutOfRangeException.
        /// </summary>
        public static int IndexOf(string name) { return Array.BinarySearch(_names, name); }

        public static int Count { get { return _names.Length; } }

        public static string GetName(int index) { return _names[index]; }

        private class Property
        {
            public readonly string Name;
            private readonly Type Type;
            private readonly MethodInfo Getter;

            public Property(PropertyInfo info)
            {
                Name = info.Name;
                Type = info.PropertyType;
                Getter = info.GetGetMethod();
            }

            public void EmitGetValue(ILGenerator il)
            {
                il.Emit(OpCodes.Callvirt, Getter);
                // Value-type results are boxed so that every case returns object.
                if (Type.IsValueType) { il.Emit(OpCodes.Box, Type); }
            }
        }
    }
}
