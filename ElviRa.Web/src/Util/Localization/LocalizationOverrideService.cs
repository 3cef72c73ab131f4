/*
 * Reads and writes per-language text overrides in the Localization table, where each row pairs a
 * Language and a Key with a Value. Each reader builds a select, wraps it in a Batch, runs it while
 * holding a lock on the data store and then maps the result rows. Writers run their statements
 * through ExecuteStatement or ExecuteStatements. The public Statement builders return statements
 * that have not been run, so a caller can add them to a batch of its own. Attribute-definition
 * keys are built from the attribute name and the asset type token.
 */
using ElviRa.Data;
using ElviRa.Relational;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace ElviRa.Web.Util.Localization {
    public class LocalizationOverrideService : ILocalizationOverrideService {
        private readonly IDataStore _dataStore;
        const string TableName = "Localization";
        const string LanguageColumn = "Language";
        const string KeyColumn = "Key";
        const string ValueColumn = "Value";

        public LocalizationOverrideService(IDataStore dataStore) {
            _dataStore = dataStore;
        }

        /// <summary>
        /// Returns every Key and Value row for the language, including rows whose Value is empty.
        /// </summary>
        public Dictionary<string, string> GetOverrides(string language) {
            var select = new PagedSelectStatement();
            var from = select.From(TableName);
            select.Select(from[LanguageColumn]);
            select.Select(from[KeyColumn]);
            select.Select(from[ValueColumn]);
            select.WhereEqual(from[LanguageColumn], language);

            var batch = new Batch();
            batch.Statements.Add(select);
            // Every execution in this class locks the same data store instance, so calls through
            // this service reach the store one at a time.
            lock (_dataStore) {
                _dataStore.Execute(batch);
            }

            // ToDictionary throws if two rows share a Key, so there must be at most one row per
            // Language and Key.
            return select.Result.Rows.Cast<DataRow>().ToDictionary(row => (string) row[KeyColumn], row => (string) row[ValueColumn]);
        }

        /// <summary>
        /// Rows with an empty Value are included here.
        /// </summary>
        public Dictionary<string, string> GetOverrides(string language, IEnumerable<string> keys) {
            var select = new PagedSelectStatement();
            var from = select.From(TableName);
            select.Select(from[LanguageColumn]);
            select.Select(from[KeyColumn]);
            select.Select(from[ValueColumn]);
            select.WhereEqual(from[LanguageColumn], language);
            // Keys with no row in the table are absent from the result rather than mapped to null.
            select.Where(Predicate.In(from[KeyColumn], keys));

            var batch = new Batch();
            batch.Statements.Add(select);
            lock (_dataStore) {
                _dataStore.Execute(batch);
            }

            return select.Result.Rows.Cast<DataRow>().ToDictionary(row => (string) row[KeyColumn], row => (string) row[ValueColumn]);
        }

        public string GetOverride(string language, string key) {
            var select = new SimpleSelectStatement();
            var from = select.From(TableName);
            select.Select(from[ValueColumn]);
            select.WhereEqual(from[LanguageColumn], language);
            select.WhereEqual(from[KeyColumn], key);

            var batch = new Batch();
            batch.Statements.Add(select);
            lock (_dataStore) {
                _dataStore.Execute(batch);
            }

            // Null means no row exists for this language and key. That is different from an
            // override stored as an empty string.
            string value = null;

            if (select.Result.Rows.Count > 0) {
                value = (string) select.Result.Rows[0][ValueColumn];
            }

            return value;
        }

        public void UpsertOverride(string language, string key, string value) {
            ExecuteStatement(UpsertOverrideStatement(language, key, value));
        }

        public void UpsertOverrides(string language, IEnumerable<KeyValuePair<string, string>> keyValues) {
            // The Select is lazy and is enumerated inside ExecuteStatements, so all upserts go to
            // the store as one batch in one Execute call.
            ExecuteStatements(keyValues.Select(keyValue => UpsertOverrideStatement(language, keyValue.Key, keyValue.Value)));
        }

        public void InsertOverride(string language, string key, string value) {
            ExecuteStatement(InsertOverrideStatement(language, key, value));
        }

        public void UpdateOverride(string language, string key, string value) {
            ExecuteStatement(UpdateOverrideStatement(language, key, value));
        }

        public void DeleteOverride(string language, string key) {
            ExecuteStatement(DeleteOverrideStatement(language, key));
        }

        public void DeleteOverrides(string language, IEnumerable<string> keys) {
            // Like UpsertOverrides, all deletes go into a single batch.
            ExecuteStatements(keys.Select(key => DeleteOverrideStatement(language, key)));
        }

        /// <summary>
        /// Returns each language once, and only if it has at least one row with a non-empty Value.
        /// A language whose overrides are all empty is not listed.
        /// </summary>
        public List<string> GetConfiguredCultures() {
            var select = new SimpleSelectStatement {
                Distinct = true
            };
            var from = select.From(TableName);
            select.Select(from[LanguageColumn]);
            select.WhereNotEqual(from[ValueColumn], "");

            var batch = new Batch();
            batch.Statements.Add(select);
            lock (_dataStore) {
                _dataStore.Execute(batch);
            }

            return select.Result.Rows.Cast<DataRow>().Select(row => (string) row[LanguageColumn]).ToList();
        }

        /// <summary>
        /// Language and Key together identify the row, and only Value is written to it.
        /// </summary>
        public Statement UpsertOverrideStatement(string language, string key, string value) {
            var upsert = new UpdateOrInsertStatement(TableName);
            upsert.Update(ValueColumn, value);
            upsert.Key(KeyColumn, key);
            upsert.Key(LanguageColumn, language);
            return upsert;
        }

        public Statement InsertOverrideStatement(string language, string key, string value) {
            var insert = new InsertStatement(TableName);
            insert.Insert(ValueColumn, value);
            insert.Insert(KeyColumn, key);
            insert.Insert(LanguageColumn, language);
            return insert;
        }

        /// <summary>
        /// Changes only the Value of rows that match both the key and the language.
        /// </summary>
        public Statement UpdateOverrideStatement(string language, string key, string value) {
            var update = new UpdateStatement(TableName);
            update.Update(ValueColumn, value);
            update.WhereFieldEqual(KeyColumn, key);
            update.WhereFieldEqual(LanguageColumn, language);
            return update;
        }

        public Statement DeleteOverrideStatement(string language, string key) {
            var delete = new DeleteStatement(TableName);
            delete.WhereFieldEqual(KeyColumn, key);
            delete.WhereFieldEqual(LanguageColumn, language);
            return delete;
        }

        private void ExecuteStatement(Statement statement) {
            var batch = new Batch();
            batch.Statements.Add(statement);
            lock (_dataStore) {
                _dataStore.Execute(batch);
            }
        }

        /// <summary>
        /// The statements are collected before the lock is taken, so a lazy sequence is enumerated
        /// outside the lock.
        /// </summary>
        private void ExecuteStatements(IEnumerable<Statement> statements) {
            var batch = new Batch();
            foreach (var statement in statements) {
                batch.Statements.Add(statement);
            }

            lock (_dataStore) {
                _dataStore.Execute(batch);
            }
        }

        public string GetLocalizationKeyFromAttributeDefinition(IAttributeDefinition attributeDef) {
            var attributeName = attributeDef.Name;
            var assetTypeToken = attributeDef.AssetType.Token;
            return GetLocalizationKeyFromAttributeDefinitionParts(attributeName, assetTypeToken);
        }

        /// <summary>
        /// For example, attribute name "Title" and token "Story" give
        /// AttributeDefinition'Title'Story. No quote is added after the token.
        /// </summary>
        public string GetLocalizationKeyFromAttributeDefinitionParts(string attributeName, string assetTypeToken) {
            return "AttributeDefinition'" + attributeName + "'" + assetTypeToken;
        }

    }
}
