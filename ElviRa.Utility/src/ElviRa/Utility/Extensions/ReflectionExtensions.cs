using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace ElviRa.Utility.Extensions {
	/// <summary>
	/// Extensions for generating property access lambdas.
	/// </summary>
	public static class ReflectionExtensions {
		/// <summary>
		/// Describes one public instance property of T with delegates built once per closed type;
		/// the descriptors are shared by every instance of T.
		/// </summary>
		public class PropertyDescriptor<T> {
			static readonly PropertyDescriptor<T>[] _properties;

			/// <summary>
			/// Runs once per T on first use, so all dynamic methods for T are emitted up front; a
			/// property whose getter throws on emit fails the type initializer for T.
			/// </summary>
			static PropertyDescriptor() {
				_properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.Where(info => info.GetIndexParameters().Length == 0)
					.Select(info => new PropertyDescriptor<T>(info))
					.ToArray();
			}

			public static IEnumerable<PropertyDescriptor<T>> Properties {
				get { return _properties; }
			}
			
			public string Name { get; private set; }
			public Type ValueType { get; private set; }
			public Func<T, object> Get { get; private set; }
			public Action<T, object> Set { get; private set; }


			/// <summary>
			/// Get or Set stays null when the property has no public getter or setter, so callers
			/// must check before invoking.
			/// </summary>
			protected PropertyDescriptor(PropertyInfo info) {
				Name = info.Name;
				ValueType = info.PropertyType;
				Get = GenerateGetter(info.GetGetMethod());
				Set = GenerateSetter(info.GetSetMethod());
			}

			private Func<T, object> GenerateGetter(MethodInfo getMethod) {
				if (getMethod == null) return null;
				// The final true skips visibility checks so the emitted body can call members of
				// non-public types.
				DynamicMethod method = new DynamicMethod("getter_for_" + getMethod.Name, typeof(object), new[] { typeof(T) }, true);
				ILGenerator il = method.GetILGenerator();
				il.Emit(OpCodes.Ldarg_0);
				// Callvirt also null-checks the target, so a null instance raises
				// NullReferenceException instead of calling on nothing.
				il.Emit(OpCodes.Callvirt, getMethod);
				// Value-typed results are boxed to match the object return type; reference types
				// pass through unchanged.
				if (ValueType.IsValueType) il.Emit(OpCodes.Box, ValueType);
				il.Emit(OpCodes.Ret);
				return (Func<T, object>)method.CreateDelegate(typeof(Func<T, object>));
			}

			private Action<T, object> GenerateSetter(MethodInfo setMethod) {
				if (setMethod == null) return null;
				DynamicMethod method = new DynamicMethod("setter_for_" + setMethod.Name, null, new[] { typeof(T), typeof(object) }, true);
				ILGenerator il = method.GetILGenerator();
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldarg_1);
				// Unbox_Any throws InvalidCastException when the object is not of ValueType, and
				// for reference types it acts as a castclass.
				il.Emit(OpCodes.Unbox_Any, ValueType);
				il.Emit(OpCodes.Callvirt, setMethod);
				il.Emit(OpCodes.Ret);
				return (Action<T, object>)method.CreateDelegate(typeof(Action<T, object>));
			}
		}


		public interface BoundProperty {
			string Name { get; }

			object Value { get; set; }
		}

		public interface BoundProperty<V> : BoundProperty {
			new V Value { get; set; }
		}

		/// <summary>
		/// Pairs a shared descriptor with one target instance; writing Value on a read-only
		/// property invokes a null Set and throws.
		/// </summary>
		public abstract class PropertyInstance<T> : BoundProperty {
			private readonly PropertyDescriptor<T> _descriptor;
			private readonly T _t;

			protected PropertyInstance(PropertyDescriptor<T> descriptor, T t) {
				_descriptor = descriptor;
				_t = t;
			}

			public string Name {
				get { return _descriptor.Name; }
			}

			public Type Type {
				get { return _descriptor.ValueType; }
			}

			public object Value {
				get { return _descriptor.Get(_t); }
				set { _descriptor.Set(_t, value); }
			}
		}

		public class PropertyInstance<T, V> : PropertyInstance<T>, BoundProperty<V> {
			public PropertyInstance(PropertyDescriptor<T> descriptor, T t) : base(descriptor, t) {
				
			}
			
			/// <summary>
			/// Hides the object-typed Value; the getter casts and throws InvalidCastException if
			/// the stored value is not a V.
			/// </summary>
			public new V Value {
				get { return (V) base.Value; }
				set { base.Value = value; }
			}
		}



		/// <summary>
		/// Only readable properties whose type is assignable to V are returned, e.g. V = object
		/// yields every readable property. The sequence is lazy and built anew on each enumeration.
		/// </summary>
		public static IEnumerable<PropertyInstance<T, V>> Getters<T, V>(this T t) {
			return PropertyDescriptor<T>.Properties
				.Where(descriptor => descriptor.Get != null && typeof (V).IsAssignableFrom(descriptor.ValueType))
				.Select(descriptor => new PropertyInstance<T, V>(descriptor, t));
		}

		public static IEnumerable<PropertyInfo> GetSetters(this Type type) {
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(propertyInfo => propertyInfo.CanWrite);
		}

		/// <summary>
		/// Yields only writable public instance properties that carry A, taking the first match
		/// when A occurs more than once.
		/// </summary>
		public static IEnumerable<SetterInfo<A>> GetSetters<A>(this Type type) where A : Attribute {
			foreach (var propertyInfo in type.GetSetters()) {
				A attribute = propertyInfo.GetCustomAttribute<A>();
				if (attribute != null) yield return new SetterInfo<A>(propertyInfo, attribute);
			}
		}

		/// <summary>
		/// With inherit true, attributes declared on base types are also searched; the result is
		/// null when none is found.
		/// </summary>
		public static A GetCustomAttribute<A>(this Type type, bool inherit = true) {
			return type.GetCustomAttributes<A>(inherit).FirstOrDefault();
		}
		public static IEnumerable<A> GetCustomAttributes<A>(this Type type, bool inherit = true) {
			return type.GetCustomAttributes(typeof(A), inherit).Cast<A>();
		}

		public static A GetCustomAttribute<A>(this MemberInfo memberInfo, bool inherit = true) {
			return memberInfo.GetCustomAttributes<A>(inherit).FirstOrDefault();
		}
		public static IEnumerable<A> GetCustomAttributes<A>(this MemberInfo memberInfo, bool inherit = true) {
			return memberInfo.GetCustomAttributes(typeof (A), inherit).Cast<A>();
		}

		/// <summary>
		/// Returns a lambda expression getting the property value encapsulated by the given PropertyInfo
		/// </summary>
		/// <typeparam name="T">The owner of the property</typeparam>
		/// <typeparam name="V">The type of the property</typeparam>
		/// <param name="propertyInfo"></param>
		/// <returns></returns>
		public static Func<T, V> GetterDelegate<T, V>(this PropertyInfo propertyInfo) {
			MethodInfo getMethod = propertyInfo.GetGetMethod();
			if (getMethod == null) return null;
			DynamicMethod method = new DynamicMethod("getter_for_" + getMethod.Name, typeof (V), new[] {typeof (T)}, true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Callvirt, getMethod);
			// Boxing happens only when the property type is a value type and V is not; this
			// matches the declared return type V.
			if (propertyInfo.PropertyType.IsValueType && !typeof (V).IsValueType) il.Emit(OpCodes.Box, propertyInfo.PropertyType);
			il.Emit(OpCodes.Ret);
			return (Func<T, V>)method.CreateDelegate(typeof(Func<T, V>));
		}

		/// <summary>
		/// Returns a lambda expression setting the property value encapsulated by the given PropertyInfo
		/// </summary>
		/// <typeparam name="T">The owner of the property</typeparam>
		/// <typeparam name="V">The type of the property</typeparam>
		/// <param name="propertyInfo"></param>
		/// <returns></returns>
		public static Action<T, V> SetterDelegate<T, V>(this PropertyInfo propertyInfo) {
			MethodInfo setMethod = propertyInfo.GetSetMethod();
			if (setMethod == null) return null;
			DynamicMethod method = new DynamicMethod("setter_for_" + setMethod.Name, null, new[] {typeof (T), typeof (V)}, true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			// The cast targets the property type rather than V, so V must be compatible with it,
			// e.g. V = object for an int property.
			if (!typeof (V).IsValueType) il.Emit(OpCodes.Unbox_Any, propertyInfo.PropertyType);
			il.Emit(OpCodes.Callvirt, setMethod);
			il.Emit(OpCodes.Ret);
			return (Action<T, V>) method.CreateDelegate(typeof(Action<T, V>));
		}

		/// <summary>
		/// The assembly's types that load. Where some cannot (a base type missing from the
		/// framework, as on Mono), GetTypes throws, and the types it did load are returned.
		/// </summary>
		public static IEnumerable<Type> LoadableTypes(this Assembly assembly) {
			try { return assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		public static string FullName(this PropertyInfo propertyInfo) {
			// ReflectedType is the type the PropertyInfo was obtained through, which can differ
			// from the declaring type for inherited properties.
			return propertyInfo.ReflectedType.FullName + "." + propertyInfo.Name;
		}
	}

	/// <summary>
	/// Represents a property whose type has a given attribute.
	/// </summary>
	/// <typeparam name="A"></typeparam>
	public class SetterInfo<A> where A : Attribute {

		/// <summary>
		/// The PropertyInfo for the given property.
		/// </summary>
		public PropertyInfo PropertyInfo { get; private set; }

		/// <summary>
		/// The attribute found on the property's type
		/// </summary>
		public A Attribute { get; private set; }

		public SetterInfo(PropertyInfo propertyInfo, A attribute) {
			PropertyInfo = propertyInfo;
			Attribute = attribute;
		}
	}
}
