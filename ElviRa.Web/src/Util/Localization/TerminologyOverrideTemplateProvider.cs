/*
 * Loads the override rows for one culture from the Localization table and returns them as a
 * TableTemplateSet, which yields one template per row. A data store is resolved on every Load
 * call. The query runs straight away, so the returned set only walks rows that are already loaded.
 */
using ElviRa.Data;
using ElviRa.Localization;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Web.Util.Localization {
    public class TerminologyOverrideTemplateProvider : ITemplateProvider {
        private readonly ILocatorFor<IDataStore> _dataStoreLocator;

        public TerminologyOverrideTemplateProvider(ILocatorFor<IDataStore> dataStoreLocator) {
            _dataStoreLocator = dataStoreLocator;
        }

        public ITemplateSet Load(string culture) {
            var select = new PagedSelectStatement();
            var from = select.From("Localization");
            select.Select(from["Language"]);
            select.Select(from["Key"]);
            select.Select(from["Value"]);
            // The culture is wrapped with Expression.Ansi before the comparison.
            select.WhereEqual(from["Language"], Expression.Ansi(culture));
            // Rows with an empty Value are left out here. This matches the rule
            // GetConfiguredCultures uses to decide which languages have overrides.
            select.WhereNotEqual(from["Value"], "");

            var batch = new Batch();
            batch.Statements.Add(select);
            _dataStoreLocator.Resolve().Execute(batch);

            return new TableTemplateSet(select.Result.Rows);
        }
    }
}
