/*
 * Keeps only stored config filters whose every attribute type token resolves in the meta model. A
 * MetaException on any token drops that filter, while other exceptions propagate. A filter with no
 * tokens passes.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices.Roadmapping
{
    public class StoredFilterValidator : IStoredFilterValidator
    {
        private readonly IMetaModel _meta;

        public StoredFilterValidator(IMetaModel meta)
        {
            _meta = meta;
        }
        public IEnumerable<ConfigFilters.StoredFilter> ValidFilterConfigValues(IEnumerable<ConfigFilters.StoredFilter> configFilterValues)
        {
            // The filter is deferred, so lookups run each time the result is enumerated; callers
            // materialize it once.
            var filters = configFilterValues.Where(delegate(ConfigFilters.StoredFilter configFilterValue)
            {
                var isValid = true;
                try
                {
                    foreach (var token in configFilterValue.attributeTypeTokens)
                    {
                        _meta.GetAttributeDefinition(token);
                    }
                }
                catch (MetaException)
                {
                    isValid = false;
                }
                return isValid;
            });
            return filters;
        }
    }
}
