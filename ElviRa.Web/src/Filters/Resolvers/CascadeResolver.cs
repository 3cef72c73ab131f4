/*
 * Chains several resolvers, in configuration order, into one value: the first resolver whose value
 * is not "-" wins, and the last resolver supplies the default. A pending value stored in the
 * request entity space under this resolver's generated key takes precedence in LoadValue. Saves go
 * to the first resolver, while a null or default-valued save resets instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Filters.Resolvers
{
	public class CascadeResolver : IFilterResolver
		, IFilterValueLoader
		, IFilterValueSaver
		, INeedRequestEntitySpace
	{
		private IEntitySpace _requestentityspace;

		public IEntitySpace RequestEntitySpace { set { _requestentityspace = value; } }

		private readonly IList<IFilterResolver> _resolvers;
		private readonly string _name;
		private readonly string _key;

		public CascadeResolver(IFilterMeta filterMeta, Configuration configuration)
		{
			_name = configuration.Name;
			_key = filterMeta.ResolverKeyGenerator.ToKey(configuration.Name);
			_resolvers = configuration.ResolverCreators
							.Select(create => create(filterMeta))
							.ToList();
		}

		public class Configuration
		{
			public string Name { get; set; }
			public IList<Func<IFilterMeta, IFilterResolver>> ResolverCreators { get; set; }
		}

		public string LoadValue()
		{
			// Select is evaluated lazily, so resolvers after the first non-"-" value are never
			// queried; if all return "-", the last resolver's default is used.
			return _requestentityspace.Exists<PendingFilter>(_key)
				? _requestentityspace.Get<PendingFilter>(_key).Value
				: _resolvers.Select(resolver => resolver.LoadValue()).FirstOrDefault(value => value != "-")
					?? LoadDefaultValue();
		}

		public string LoadDefaultValue() { return _resolvers.Last().LoadDefaultValue(); }

		public string LoadCurrentValue()
		{
			return _resolvers.Select(resolver => resolver.LoadCurrentValue()).FirstOrDefault(value => value != "-")
					?? LoadDefaultValue();
		}

        public void SaveValue(string value)
        {
            if (value == null || value == _resolvers.Last().LoadDefaultValue())
                ResetValue();
            else
                _resolvers.First().SaveValue(value);
        }

        public string Name
        {
            get { return _name; }
        }

		public bool IsRemovable
		{
			get
			{
				IFilterResolver first = _resolvers.FirstOrDefault(resolver => resolver.LoadCurrentValue() != "-");
				// When every resolver reports "-", the cascade counts as removable.
				return first == null || first.IsRemovable;
			}
		}

		public void ResetValue()
		{
			// Every removable resolver holding the winning value is reset, so a later resolver
			// with the same value cannot take its place as the winner.
			var current = _resolvers.Select(resolver => resolver.LoadCurrentValue()).FirstOrDefault(value => value != "-");

			var removables = _resolvers
				.Where(r => r.LoadCurrentValue() == current && r.IsRemovable);
			foreach (IFilterResolver removable in removables)
			{
				removable.ResetValue();
			}
		}

		public bool HasChanged()
		{
			return _resolvers.Any(r => r.HasChanged());
		}

		public bool HasPending()
		{
			return _requestentityspace.Exists<PendingFilter>(_key);
		}
	}
}
