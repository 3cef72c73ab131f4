/*
 * Implements a closed set of named string codes: each subclass T creates its members as static
 * instances, the constructor registers every instance in a per-T static list, and From, IsDefined
 * and All search that list by value.
 */
using System;
using System.Collections.Generic;

namespace ElviRa
{
	public abstract class DbCode<T> where T : DbCode<T>
	{
		public static implicit operator string(DbCode<T> dbcode)
		{
			return dbcode._value;
		}

		public sealed override string ToString()
		{
			return _value;
		}

		public static T From(string value)
		{
			T dbcode = Instances.Find(t => t._value == value);

			if (dbcode != null)
			{
				return dbcode;
			}
			throw new ArgumentOutOfRangeException("value", "'" + value + "' is not a valid " + typeof(T).Name);
		}

		public static bool IsDefined(string value)
		{
			return Instances.Exists(t => t._value == value);
		}

		protected DbCode(string value)
		{
			_value = value;
			_instances.Add((T)this);
		}

		private readonly string _value;

		public static IEnumerable<T> All
		{
			get
			{
				return Instances;
			}
		}

		private static readonly List<T> _instances = new List<T>();
		private static List<T> Instances
		{
			get
			{
				// Forces T's static constructor to run, so T's static instances are registered
				// before the list is read.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
				return _instances;
			}
		}
	}
}
