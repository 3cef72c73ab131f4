/*
 * Takes stored config filter values and returns those judged valid as a sequence.
 */
namespace ElviRa.Web.DomainServices.Roadmapping {
    using System.Collections.Generic;
    using ElviRa.Web.ConfigFilters;

    public interface IStoredFilterValidator {
        IEnumerable<StoredFilter> ValidFilterConfigValues(IEnumerable<StoredFilter> configFilterValues);
    }
}
