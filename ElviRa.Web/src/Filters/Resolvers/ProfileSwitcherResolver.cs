/*
 * Resolver that delegates to one of several resolvers, chosen by the value of a switch resolver.
 * The switch is created once in the constructor from Switch. On each LoadValue, its value is
 * looked up in ValueMap, and the matching factory builds a fresh resolver whose LoadValue result
 * is returned. Only LoadValue and ResetValue work, and the remaining members throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Filters.Resolvers
{
    public class ProfileSwitcherResolver : IFilterResolver, IFilterValueLoader, IFilterValueSaver
    {
        public class Configuration
        {
            public string Name { get; set; }
            public Func<IFilterMeta, IFilterResolver> Switch { get; set; }
            public IDictionary<string, Func<IFilterMeta, IFilterResolver>> ValueMap { get; set; }
            public string DefaultValue { get; set; }
        }

        private readonly IFilterMeta _filterMeta;
        private readonly Configuration _configuration;
        private readonly IFilterResolver _switcher;

        public ProfileSwitcherResolver(
            IFilterMeta filterMeta,
            Configuration configuration)
        {
            _filterMeta = filterMeta;
            _configuration = configuration;
            // Switch is called once, so the same switch resolver serves every later load and
            // reset.
            _switcher = _configuration.Switch(filterMeta);
        }

        public string LoadValue()
        {
            var value = _switcher.LoadValue();
            Func<IFilterMeta, IFilterResolver> createResolver;

            // A null or unmapped switch value yields the configured
            // default.
            if (value == null || !_configuration.ValueMap.TryGetValue(value, out createResolver))
            {
                return _configuration.DefaultValue;
            }

            // A new resolver is built on each load. For example, if the switch value maps to a
            // factory, that factory runs again on every LoadValue call.
            var resolver = createResolver(_filterMeta);

            return resolver.LoadValue();
        }

        public string Name
        {
            get { return _configuration.Name; }
        }

        public bool IsRemovable
        {
            get { return true; }
        }

        public string LoadDefaultValue()
        {
            throw new NotSupportedException();
        }

        public string LoadCurrentValue()
        {
            throw new NotSupportedException();
        }

        public void SaveValue(string value)
        {
            throw new NotSupportedException();
        }

        public void ResetValue()
        {
            // Resets only the switch resolver; the resolvers chosen through ValueMap are not
            // reset.
            _switcher.ResetValue();
        }

        public bool HasChanged()
        {
            throw new NotSupportedException();
        }

        public bool HasPending()
        {
            throw new NotSupportedException();
        }
    }
}
