/*
 * Resolves a set of localization keys in one ResolveAll call on the injected ILocalizer and wraps
 * the resulting key-to-text dictionary in a LocalizedAtomShape.
 */
using System.Collections.Generic;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web.Util
{
    public class MappedLocalizationsBuilder : IMappedLocalizationsBuilder
    {
        private readonly ILocalizer _localizer;

        public MappedLocalizationsBuilder(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object GetStateAtomShape(IEnumerable<string> keys)
        {
            return new LocalizedAtomShape<IDictionary<string, string>>(_localizer.ResolveAll(keys)); 
        }
    }
}
