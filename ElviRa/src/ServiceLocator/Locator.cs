/*
 * Holds one process-wide resolver and forwards each resolve call to it. Every forwarding method
 * first checks that InitializeWith has set a resolver and throws ResolverNotInitialized otherwise.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.ServiceLocator
{
	public static class Locator
	{
		private static IResolver _resolver;

		public static T Resolve<T>() where T : class
		{
			GuardContainerIsInitialized();
			return _resolver.Resolve<T>();
		}

		public static T Resolve<T>(Type type) where T : class
		{
			GuardContainerIsInitialized();
			return _resolver.Resolve<T>(type);
		}

		public static T Resolve<T>(string name) where T : class
		{
			GuardContainerIsInitialized();
			return _resolver.Resolve<T>(name);
		}

		public static IResolver With(Type argumentType, object arg1)
		{
			GuardContainerIsInitialized();
			return _resolver.With(argumentType, arg1);
		}

		private static void GuardContainerIsInitialized()
		{
			if (_resolver == null)
			{
				throw new ResolverNotInitialized();
			}
		}

		/// <summary>
		/// Replaces any earlier resolver without disposing it; passing null makes later calls throw
		/// ResolverNotInitialized.
		/// </summary>
		public static void InitializeWith(IResolver resolver)
		{
			_resolver = resolver;
		}

		/// <summary>
		/// Clears the field before disposing, so calls made during or after disposal hit the
		/// not-initialized guard rather than a disposed resolver.
		/// </summary>
		public static void Reset()
		{
			var disposable = _resolver as IDisposable;
			_resolver = null;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}

		public static IList<T> ResolveAll<T>() where T : class
		{
			GuardContainerIsInitialized();
			return _resolver.ResolveAll<T>();
		}
	}

	public class ResolverNotInitialized : Exception
	{
	}
}
