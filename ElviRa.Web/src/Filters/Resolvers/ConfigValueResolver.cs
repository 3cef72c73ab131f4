/*
 * Stores one filter value as an entry in the member's personal configuration. The dictionary for
 * the namespace and the filter meta's context is fetched for the current member, the entry under
 * the value name is read, set or removed, and the whole dictionary is stored back. The repository
 * and context manager arrive by property injection and must be set before any load or save. A
 * missing entry reads as the default, and saving null or the default removes the entry.
 */
using System;
using System.Collections.Generic;
using ElviRa.DocumentStorage;
using ElviRa.Profile;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Extensions;

namespace ElviRa.Web.Filters.Resolvers
{
	public class ConfigValueResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
		, Injection.INeedMemberRepository
		, Injection.INeedContextManager
	{
	    private readonly IFilterMeta _filterMeta;
		private readonly string _defaultValue;
		private readonly string _valueName;
	    protected IPersonalConfigRepository _configRepository;
	    protected IContextManager _contextManager;

	    public IPersonalConfigRepository ConfigRepository
	    {
	        set { _configRepository = value;  }
	    }

        public IContextManager ContextManager
	    {
            set { _contextManager = value; }
	    }

	    public bool AllowReset { get; }

	    private readonly string _namespace;

		public ConfigValueResolver(IFilterMeta filterMeta, string @namespace, string valueName, string defaultValue, bool allowReset = true)
		{
			_filterMeta = filterMeta;
			_defaultValue = defaultValue;
			_valueName = valueName;
			_namespace = @namespace;
			Name = string.Join("/", @namespace, valueName);
			AllowReset = allowReset;
		}

        public IDictionary<string, string> GetExistingConfig()
        {
            // A missing stored dictionary becomes a new empty one, so reads find no entry and Save
            // starts a fresh dictionary.
            return _configRepository.RetrievePersonal<Dictionary<string, string>>((int)_contextManager.MemberContext.Key, _namespace, _filterMeta.Context) ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The namespace is the name up to its last '/', and the value name is the profile's name;
        /// the name must contain a '/'.
        /// </summary>
        protected ConfigValueResolver(IProfile myProfile, string name, IFilterMeta filterMeta, string defaultValue)
			: this(filterMeta, name.Remove(name.LastIndexOf('/')), myProfile.Name, defaultValue)
		{ }

		public ConfigValueResolver(IProfile myProfile, string name, IFilterMeta filterMeta)
			: this(myProfile, name, filterMeta, "-")
		{}

		public virtual string LoadValue()
		{
			return LoadCurrentValue();
		}

		public string LoadCurrentValue()
		{
			return GetExistingConfig().GetValueOrDefault(_valueName) ?? LoadDefaultValue();
		}

		public string LoadDefaultValue()
		{
			return _defaultValue;
		}

		public void SaveValue(string value)
		{
			if (value == null || value == _defaultValue)
			{
				ResetValue();
			}
			else
				Save(value);
		}

		public void ResetValue()
		{
		    // With resets disallowed the stored entry stays, so saving the default keeps the
		    // earlier value.
		    if (!AllowReset) return;

            IDictionary<string, string> config = GetExistingConfig();
		    config.Remove(_valueName);
		    _configRepository.StorePersonal((int)_contextManager.MemberContext.Key, _namespace, _filterMeta.Context, config);
		}

	    private void Save(string value)
		{
            IDictionary<string, string> config = GetExistingConfig();
            config[_valueName] = value;
            _configRepository.StorePersonal((int)_contextManager.MemberContext.Key, _namespace, _filterMeta.Context, config);
		}

		public bool HasChanged()
		{
		    var currentValue = GetExistingConfig().GetValueOrDefault(_valueName);
            // A null default always reports changed; otherwise a change needs a stored entry that
            // differs from the default.
            if (_defaultValue == null) return true;
            if (currentValue == null) return false;
            return _defaultValue != currentValue;
		}

        public virtual bool HasPending()
        {
            return false;
        }

		#region IFilterResolver Members

		public string Name { get; protected set; }

		public bool IsRemovable
		{
			get { return true; }
		}

		#endregion
	}
}
