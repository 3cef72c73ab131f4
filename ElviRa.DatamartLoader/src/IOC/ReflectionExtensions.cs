/*
 * Reflection helpers that pick out an assembly's non-interface, non-abstract types that are
 * assignable to T.
 */
using System;
using System.Linq;
using System.Reflection;

namespace ElviRa.Morpheus.IOC
{
	public static class ReflectionExtensions
	{
		public static Type[] ConcreteTypes<T>(this Assembly asm)
		{
			return asm.GetTypes().Where(type => type.IsConcrete() && type.IsDerivedFrom<T>()).ToArray();
		}

		public static bool IsConcrete(this Type type)
		{
			return !type.IsInterface && !type.IsAbstract;
		}

		public static bool IsDerivedFrom<T>(this Type type)
		{
			// A concrete T is itself included, because a type is assignable from itself.
			return typeof(T).IsAssignableFrom(type);
		}
	}
}
