/*
 * Filter modifier that works through an explicit saver and loader. TryToSave is handed a term
 * together with a saver, while ModifyQuery and ProvideInitialValues read through a loader, so
 * state lives with the caller's saver and loader rather than the modifier.
 */
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Filters {
    public interface IFilterModifier {
        bool TryToSave(QueryFilter.Term term, IFilterValueSaver saver);
        void ModifyQuery(IQuery2 query, IFilterValueLoader loader);
        FilterInitialValuesProvider ProvideInitialValues(IQuerySettings query, IFilterValueLoader loader, string attributeDefToken);
        bool ProvidesContextValues();
        bool CanApplyTerm(QueryFilter.Term term);
        bool IsValid { get; }
        bool MutateContext { get; }
    }
}
