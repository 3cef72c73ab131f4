using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.ServiceLocator
{
	public static class Endowment
	{
		public static E EndowWith<E>(this object endowee) where E : class
		{
			var catalogEntry = Catalog<E>.Find(endowee.GetType());
			return Locator.With(catalogEntry.EndoweeType, endowee).Resolve<E>(catalogEntry.EndowmentClass);
		}

		/// <summary>
		/// Provides fast / cached access to resolving an Endowance Type.
		/// Exceptions are thrown at static initialization time if the result would be ambiguous, which it should not be.
		/// </summary>
		/// <typeparam name="E">Endowance</typeparam>
		private static class Catalog<E>
		{
			private static readonly IList<Entry> _endowments = new List<Entry>();
			private static readonly ResolvingCache<Type, Entry> _cache;

			static Catalog()
			{
				_cache = new ResolvingCache<Type, Entry>(ResolveEntry);

				//Register all Endowments defined in the assembly of type E
				Assembly assembly = typeof(E).Assembly;
				IEnumerable<Type> endowmentImplementations = GetConcreteImplementations(assembly);
				if (typeof(E).IsPublic) // thus it is intended to be referenced from other assemblies as well.
				{
					//Register Endowments defined in references to this assembly
					var referringAssemblies = GetReferringAssemblies(assembly);
					endowmentImplementations = endowmentImplementations.Concat(referringAssemblies.SelectMany(GetConcreteImplementations));
				}

				foreach (Type endowmentClass in endowmentImplementations)
				{
					//Get the first parameter of each constructor of the endowment implementation
					IEnumerable<Type> endoweeTypes = from info in endowmentClass.GetConstructors().Select(info => info.GetParameters().FirstOrDefault())
													 where info != null
													 select info.ParameterType;

					//Add an Entry (keyed by the constructor type) for each constructor
					foreach (Type endoweeType in endoweeTypes)
					{
						_endowments.Add(new Entry(endoweeType, endowmentClass));
					}
				}
			}

			private static IEnumerable<Type> GetConcreteImplementations(Assembly asm)
			{
				return asm.GetTypes().Where(IsConcreteImplementation);
			}

			private static bool IsConcreteImplementation(Type type)
			{
				return (!type.IsAbstract) && typeof(E).IsAssignableFrom(type);
			}

			private static IEnumerable<Assembly> GetReferringAssemblies(Assembly referencedAssembly)
			{
				AssemblyName referencedAssemblyName = referencedAssembly.GetName();
				return (from asm in AppDomain.CurrentDomain.GetAssemblies()
						where asm.GetReferencedAssemblies().Any(name => name.FullName == referencedAssemblyName.FullName)
						select asm);
			}

			public static Entry Find(Type endoweeClass)
			{
				return _cache.Get(endoweeClass);
			}

			private static Entry ResolveEntry(Type endoweeClass)
			{
				try
				{
					return MostSpecific(_endowments.Where(endowment => endowment.EndoweeType.IsAssignableFrom(endoweeClass)));
				}
				catch (Exception ex)
				{
					throw new ArgumentOutOfRangeException($"Cannot endow type {endoweeClass.Name} with ability {typeof(E).Name}", ex);
				}
			}

			private static Entry MostSpecific(IEnumerable<Entry> candidates)
			{
				var survivors = new List<Entry>();
				foreach (Entry candidate in candidates)
				{
					CompareCandidate(candidate, survivors);
				}
				if (survivors.Count < 1)
				{
					throw new MissingMemberException("No match");
				}
				if (survivors.Count > 1)
				{
					var names = survivors.Select(entry => entry.EndowmentClass.Name);
					throw new AmbiguousMatchException(string.Format("Multiple matches: {0}", names.Join(", ")));
				}
				return survivors[0];
			}

			private static void CompareCandidate(Entry candidate, IList<Entry> survivors)
			{
				for (int i = survivors.Count - 1; i >= 0; i--)
				{
					Entry survivor = survivors[i];
					if (candidate.EndoweeType != survivor.EndoweeType)
					{
						//candidate is a superclass of the survivor, no reason to test it against other superclasses
						if (candidate.EndoweeType.IsAssignableFrom(survivor.EndoweeType))
						{
							return;
						}
						//candidate knocks out the survivor
						if (survivor.EndoweeType.IsAssignableFrom(candidate.EndoweeType))
						{
							survivors.RemoveAt(i);
						}
					}
				}
				survivors.Add(candidate);
			}

			public class Entry
			{
				public readonly Type EndoweeType;
				public readonly Type EndowmentClass;

				public Entry(Type endoweeType, Type endowmentClass)
				{
					EndoweeType = endoweeType;
					EndowmentClass = endowmentClass;
				}
			}
		}
	}

	public class ResolvingCache<K, V>
	{
		private readonly Func<K, V> _resolve;
		private IDictionary<K, V> _dic = System.Collections.EmptyDictionary<K, V>.Default;

		public ResolvingCache(Func<K, V> resolve)
		{
			_resolve = resolve;
		}

		public V Get(K key)
		{
			var d = _dic;
			V result;
			if (!d.TryGetValue(key, out result))
			{
				result = _resolve(key);
				lock (d) //mostly paranoid, as in normal use, this lock is rarely contended. 
				{
					if (ReferenceEquals(_dic, d))
					{
						_dic = new Dictionary<K, V>(d) { {key, result} };
					}
				}
			}
			return result;
		}
	}
}
