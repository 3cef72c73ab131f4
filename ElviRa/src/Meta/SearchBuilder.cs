/*
 * Builds a SQL batch that collects matching asset IDs into one results table per builder. Each
 * search request adds a SELECT of IDs, and AppendUnion chains these SELECTs into a single INSERT
 * into the lazily declared TempTable. Table-column and text searches filter rows directly. The
 * related, through, hierarchy and audit kinds each create a nested SearchBuilder that shares this
 * batch, map, alias generator and instigator, and they join that builder's results table. A nested
 * builder's INSERT is put at the front of the batch, so it comes before the parent INSERT that
 * reads its table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    /// <summary>
    /// Keeps one results table and one union chain; the four lists let repeated requests with equal
    /// arguments extend an existing SELECT instead of adding a new union member.
    /// </summary>
    internal class SearchBuilder
    {
        private readonly Batch _batch;
        private readonly IDictionary _map;
        private readonly AliasGenerator _generate;
        /// <summary>
        /// Passed unchanged to nested builders and to every attribute filter applied by the related
        /// searches.
        /// </summary>
        private readonly Expression _instigator;
        /// <summary>
        /// Null until TempTable is first read.
        /// </summary>
        private TempTableBase _tempTable;
        /// <summary>
        /// Tail of the union chain; null means nothing has been appended yet and the batch holds no
        /// INSERT for this builder.
        /// </summary>
        private SimpleSelectStatement _lastUnion;

        /// <summary>
        /// Only table, text, related-to and related-from searches are recorded here; through,
        /// hierarchy and audit searches are never looked up.
        /// </summary>
        private readonly IList<TableSearchSelectStatement> _tableSearches;
        private readonly IList<TextSearchSelectStatement> _textSearches;
        private readonly IList<RelatedSearchSelectStatement> _relatedSearches;
        private readonly IList<RelatedFromSearchSelectStatement> _relatedFromSearches;

        /// <summary>
        /// Nested builders receive these same four objects, so aliases stay unique across the whole
        /// batch and every results table lands in it.
        /// </summary>
        public SearchBuilder(Batch batch, IDictionary map, AliasGenerator generate, Expression instigator)
        {
            _batch = batch; _map = map; _generate = generate; _instigator = instigator;
            _tableSearches = new List<TableSearchSelectStatement>();
            _textSearches = new List<TextSearchSelectStatement>();
            _relatedSearches = new List<RelatedSearchSelectStatement>();
            _relatedFromSearches = new List<RelatedFromSearchSelectStatement>();
        }

        public TempTableBase TempTable
        {
            get
            {
                // Declared and added to the batch only once. A related search reads this in its
                // constructor, so a nested builder's table is declared even if no search is ever
                // added to it; in that case no INSERT fills it.
                if (_tempTable == null)
                {
                    _tempTable = DeclareResultsTable(_generate.Alias("Search"));
                    _batch.TempTables.Add(_tempTable);
                }
                return _tempTable;
            }
        }

        private static TempTableBase DeclareResultsTable(string alias)
        {
            // Any style not listed falls back to a temp table.
            switch (MetaConfiguration.SearchResultsStyle)
            {
                case MetaConfiguration.KeySetStyles.TempTable: return DeclareResultsTempTable(alias);
                case MetaConfiguration.KeySetStyles.TableVariable: return DeclareResultsTableVariable(alias);
                case MetaConfiguration.KeySetStyles.Udtt: return DeclareResultsUdttVariable(alias);
                default: return DeclareResultsTempTable(alias);
            }
        }

        private static TempTableBase DeclareResultsTempTable(string alias)
        {
            return DefineResultsColumns(new TempTable(alias));
        }

        private static TempTableBase DeclareResultsTableVariable(string alias)
        {
            return DefineResultsColumns(new TableVariable(alias));
        }

        /// <summary>
        /// Temp tables and table variables get a single Int32 ID column here; the UDTT variant
        /// takes its columns from the named database type instead.
        /// </summary>
        private static InlineDefinedTable DefineResultsColumns(InlineDefinedTable table)
        {
            table.DefineColumn("ID", System.Data.DbType.Int32, true);
            return table;
        }

        private static TempTableBase DeclareResultsUdttVariable(string alias)
        {
            return new UserDefinedTableVariable(alias, "dbo.__search_results");
        }

        /// <summary>
        /// The first SELECT becomes the source of an INSERT into TempTable at index 0 of the batch,
        /// ahead of statements added earlier, including a parent's INSERT that joins this table.
        /// Each later SELECT is linked from the previous tail's Union, giving first UNION second
        /// UNION third. Only a lone first statement keeps Distinct set, because it is cleared on
        /// the old tail whenever another statement is linked.
        /// </summary>
        private void AppendUnion(SimpleSelectStatement statement)
        {
            if (_lastUnion == null)
            {
                statement.Distinct = true;
                _batch.Statements.Insert(0, new InsertStatement(statement, TempTable));
            }
            else
            {
                _lastUnion.Distinct = false;
                _lastUnion.Union = statement;
            }
            _lastUnion = statement;
        }

        /// <summary>
        /// Each call returns a new builder that opens a fresh AND group in the table's single
        /// SELECT, and the groups are ORed together. Example:
        /// WhereColumn("A").Contains("x").AndColumn("B").IsNull(), then a second call with
        /// WhereColumn("A").Contains("y"), gives one SELECT ID FROM T WHERE (A contains x AND B is
        /// null) OR (A contains y).
        /// </summary>
        public ITableSearchBuilder SearchInTable(string tablename)
        {
            TableSearchSelectStatement statement = FindTableSearch(tablename) ?? MakeTableSearch(tablename);
            return new TableSearchBuilder(statement);
        }

        private TableSearchSelectStatement FindTableSearch(string tablename)
        {
            // Names are matched by exact string equality, so names that differ only in case get
            // separate SELECTs.
            return _tableSearches.FirstOrDefault(s => s.TableName == tablename);
        }

        private TableSearchSelectStatement MakeTableSearch(string tablename)
        {
            var statement = new TableSearchSelectStatement(tablename);

            // Recorded before it is appended, so a later SearchInTable call with the same name
            // finds this statement.
            _tableSearches.Add(statement);
            AppendUnion(statement);

            return statement;
        }

        /// <summary>
        /// SELECT ID FROM the named table, with a WHERE that is an OR list that TableSearchBuilder
        /// groups are added to.
        /// </summary>
        private class TableSearchSelectStatement : SimpleSelectStatement
        {
            public readonly string TableName;
            private readonly LogicPredicate _conditions;

            public TableSearchSelectStatement(string tableName) : base(tableName)
            {
                this.TableName = tableName;
                this.Select(this["ID"]);
                // The OR predicate is kept in _conditions so that terms can be added after the
                // WHERE has been set.
                this.Where(_conditions = Predicate.Or(null));
            }

            public void Or(Predicate condition) { _conditions.Terms.Add(condition); }
        }

        /// <summary>
        /// Fluent order: WhereColumn names a column, a condition on it returns a conjunction, and
        /// AndColumn names the next column. Every condition therefore applies to the column named
        /// most recently.
        /// </summary>
        internal interface ITableSearchBuilder
        {
            ITableSearchColumn WhereColumn(string columnName);
        }

        internal interface ITableSearchColumn
        {
            ITableSearchConjuction Contains(string searchText);
            ITableSearchConjuction ContainsIgnoringCase(string searchText);
            ITableSearchConjuction IsEqualTo(Expression expression);
            ITableSearchConjuction IsNull();
        }

        internal interface ITableSearchConjuction
        {
            ITableSearchColumn AndColumn(string columnName);
        }

        /// <summary>
        /// One object serves all three fluent interfaces. _columnName is the only state that
        /// changes between calls, and every condition goes into the AND group that the constructor
        /// added to the SELECT's OR list.
        /// </summary>
        private class TableSearchBuilder : ITableSearchBuilder, ITableSearchConjuction, ITableSearchColumn
        {
            private readonly TableSearchSelectStatement _select;
            private readonly LogicPredicate _condition;
            private string _columnName;

            public TableSearchBuilder(TableSearchSelectStatement select)
            {
                _select = select; _select.Or(_condition = Predicate.And(null));
            }

            ITableSearchColumn ITableSearchBuilder.WhereColumn(string columnName)
            {
                _columnName = columnName;
                return this;
            }

            ITableSearchColumn ITableSearchConjuction.AndColumn(string columnName)
            {
                _columnName = columnName;
                return this;
            }

            /// <summary>
            /// Resolved again for each condition, against the column named most recently.
            /// </summary>
            private FromClause.Field Column { get { return _select[_columnName]; } }

            ITableSearchConjuction ITableSearchColumn.Contains(string searchText)
            {
                _condition.Terms.Add(Predicate.Contains(Column, searchText));
                return this;
            }

            ITableSearchConjuction ITableSearchColumn.ContainsIgnoringCase(string searchText)
            {
                _condition.Terms.Add(Predicate.ContainsIgnoringCase(Column, searchText));
                return this;
            }

            ITableSearchConjuction ITableSearchColumn.IsEqualTo(Expression expression)
            {
                _condition.Terms.Add(Column.EqualTo(expression));
                return this;
            }

            public ITableSearchConjuction IsNull()
            {
                _condition.Terms.Add(Predicate.IsNull(Column));
                return this;
            }
        }

        internal interface ITextSearchBuilder
        {
            void WhereAttributeIs(string token);
        }

        /// <summary>
        /// Selects the IDs of Asset&lt;string table&gt; rows whose text matches the search and
        /// whose Definition is in a list filled by WhereAttributeIs; that list starts out empty.
        /// </summary>
        private class TextSearchSelectStatement : SimpleSelectStatement, ITextSearchBuilder
        {
            /// <summary>
            /// Matches a dot, one or more digits and a dot, as in ".12." inside "v1.12.3". Such
            /// text is searched in Value_ with the dots replaced, so "v1.12.3" becomes "v1_12_3".
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex _rxDotted = new System.Text.RegularExpressions.Regex(@"\.\d+\.", System.Text.RegularExpressions.RegexOptions.Compiled);
            public readonly string SearchText;
            public readonly string StringTableName;
            private readonly ListExpression _definitions;

            public TextSearchSelectStatement(string searchText, string stringTableName, AliasGenerator generate)
            {
                this.SearchText = searchText;
                this.StringTableName = stringTableName;

                // In both branches the returned clause is the Asset<string table> clause, which
                // provides the ID and Definition columns read below.
                FromClause search = MetaConfiguration.UseContainsTableSearch ? SetupContainsTable(searchText, generate) : SetupContains(searchText);

                Select(search["ID"]);
                Where(Predicate.In(search["Definition"], _definitions = Expression.List()));
            }

            private FromClause SetupContainsTable(string searchText, AliasGenerator generate)
            {
                bool selectDotted = _rxDotted.IsMatch(searchText);
                string valueColumn = selectDotted ? "Value_" : "Value";
                string searchArg = selectDotted ? searchText.Replace(".", "_") : searchText;
                // The full-text source gets a unique alias from ft_<table>, and the Asset table is
                // merge-joined on StringID against the source's key.
                FromClause search = From(new FullTextSearchSource(this.StringTableName, valueColumn, searchArg), generate.Alias("ft_" + this.StringTableName));
                JoinClause join = search.InnerMergeJoin("Asset" + this.StringTableName);
                join.OnFieldEqual("StringID", search.Key);
                return join;
            }

            private FromClause SetupContains(string searchText)
            {
                FromClause search = From("Asset" + this.StringTableName);
                JoinClause join = search.InnerJoin(this.StringTableName);
                join.OnFieldsEqual("ID", "StringID");
                // The full-text condition goes on the string table's value column, while the Asset
                // table clause is the one returned.
                Where(_rxDotted.IsMatch(searchText)
                    ? Predicate.FullText(join["Value_"], searchText.Replace(".", "_"))
                    : Predicate.FullText(join["Value"], searchText));
                return search;
            }

            public void WhereAttributeIs(string token)
            {
                // Tokens are added as fixed-length ANSI literals; adding the same token twice puts
                // it in the IN list twice.
                _definitions.Add(Expression.Literal(token, System.Data.DbType.AnsiStringFixedLength));
            }
        }

        /// <summary>
        /// Returned to callers after a related search is set up. RelatedSearchBuilder is the nested
        /// builder whose results are joined, and the other members narrow the SELECT's first FROM
        /// clause.
        /// </summary>
        public interface IRelatedSearchBuilder
        {
            SearchBuilder RelatedSearchBuilder { get; }

            void ByAsset(string tableName);
            void NowOnly();
            void ApplyAttributeFilter(AttributeDefinition attribDef);
        }

        /// <summary>
        /// Selects the IDs of rows whose columnName value is an ID in the nested builder's results,
        /// that is, rows pointing to matched assets.
        /// </summary>
        private class RelatedSearchSelectStatement : SimpleSelectStatement, IRelatedSearchBuilder
        {
            public readonly string TableName;
            public readonly string ColumnName;
            public SearchBuilder RelatedSearchBuilder { get; private set; }

            public RelatedSearchSelectStatement(string tableName, string columnName, SearchBuilder relatedSearchBuilder)
            {
                this.TableName = tableName;
                this.ColumnName = columnName;
                this.RelatedSearchBuilder = relatedSearchBuilder;

                From(tableName, relatedSearchBuilder._generate.Alias(tableName));
                this.Select(this["ID"]);
                Join(relatedSearchBuilder.TempTable, relatedSearchBuilder.TempTable.Name)
                    .OnFieldsEqual("ID", columnName);
            }

            public void ByAsset(string tableName)
            {
                // Adds an inner join to another table whose ID equals this row's relation column.
                this.FromClauses[0].InnerJoin(tableName, this.RelatedSearchBuilder._generate.Alias(tableName)).OnFieldsEqual("ID", this.ColumnName);
            }

            public void NowOnly()
            {
                // Only rows whose AuditEnd is null in the first FROM clause take part.
                this.FromClauses[0].OnFieldIsNull("AuditEnd");
            }

            public void ApplyAttributeFilter(AttributeDefinition attribDef)
            {
                // The wrapper pairs the FROM clause with ColumnName, and that clause's ID is the
                // value passed last. The builder's shared map, alias generator and instigator go
                // along with them.
                attribDef.ApplyAttributeFilter(this, new FromClauseWrapper(this.FromClauses[0], ColumnName), this.RelatedSearchBuilder._map, this.RelatedSearchBuilder._generate, this.RelatedSearchBuilder._instigator, Expression.Null(), this.FromClauses[0]["ID"]);
            }
        }

        /// <summary>
        /// Reverse direction: for rows whose own ID is in the nested results, selects their
        /// non-null columnName value, that is, the assets that the matched rows point to.
        /// </summary>
        private class RelatedFromSearchSelectStatement : SimpleSelectStatement, IRelatedSearchBuilder
        {
            public readonly string TableName;
            public readonly string ColumnName;
            public SearchBuilder RelatedSearchBuilder { get; private set; }

            public RelatedFromSearchSelectStatement(string tableName, string columnName, SearchBuilder relatedSearchBuilder)
            {
                this.TableName = tableName;
                this.ColumnName = columnName;
                this.RelatedSearchBuilder = relatedSearchBuilder;

                From(tableName, relatedSearchBuilder._generate.Alias(tableName));
                this.Select(this[columnName]);
                Join(relatedSearchBuilder.TempTable, relatedSearchBuilder.TempTable.Name)
                    .OnFieldsEqual("ID", "ID");
                this.Where(this[columnName].IsNotNull());
            }

            public void ByAsset(string tableName)
            {
                this.FromClauses[0].InnerJoin(tableName, this.RelatedSearchBuilder._generate.Alias(tableName)).OnFieldsEqual("ID", "ID");
            }

            public void NowOnly()
            {
                this.FromClauses[0].OnFieldIsNull("AuditEnd");
            }

            public void ApplyAttributeFilter(AttributeDefinition attribDef)
            {
                // Unlike the related-to form, the plain FROM clause is passed here, and the
                // relation column is the value passed last instead of ID.
                attribDef.ApplyAttributeFilter(this, this.FromClauses[0], this.RelatedSearchBuilder._map, this.RelatedSearchBuilder._generate, this.RelatedSearchBuilder._instigator, Expression.Null(), this.FromClauses[0][ColumnName]);
            }
        }

        /// <summary>
        /// Link-table form: selects keyColumnName from rows whose relatedColumnName is in the
        /// nested results, and ByAsset joins on relatedColumnName.
        /// </summary>
        private class RelatedThroughSearchSelectStatement : SimpleSelectStatement, IRelatedSearchBuilder
        {
            public readonly string TableName;
            public readonly string KeyColumnName;
            public readonly string RelatedColumnName;
            public SearchBuilder RelatedSearchBuilder { get; private set; }

            public RelatedThroughSearchSelectStatement(string tableName, string keyColumnName, string relatedColumnName, SearchBuilder relatedSearchBuilder)
            {
                this.TableName = tableName;
                this.KeyColumnName = keyColumnName;
                this.RelatedColumnName = relatedColumnName;
                this.RelatedSearchBuilder = relatedSearchBuilder;

                From(tableName, relatedSearchBuilder._generate.Alias(tableName));
                this.Select(this[keyColumnName]);
                Join(relatedSearchBuilder.TempTable, relatedSearchBuilder.TempTable.Name)
                    .OnFieldsEqual("ID", relatedColumnName);
            }

            public void ByAsset(string tableName)
            {
                this.FromClauses[0].InnerJoin(tableName, this.RelatedSearchBuilder._generate.Alias(tableName)).OnFieldsEqual("ID", this.RelatedColumnName);
            }

            public void NowOnly()
            {
                this.FromClauses[0].OnFieldIsNull("AuditEnd");
            }

            public void ApplyAttributeFilter(AttributeDefinition attribDef)
            {
                attribDef.ApplyAttributeFilter(this, new FromClauseWrapper(this.FromClauses[0], RelatedColumnName), this.RelatedSearchBuilder._map, this.RelatedSearchBuilder._generate, this.RelatedSearchBuilder._instigator, Expression.Null(), this.FromClauses[0][KeyColumnName]);
            }
        }

        public interface IRelatedHierarchySearchBuilder : IRelatedSearchBuilder
        {
            FromClause LineageTable { get; }
        }

        /// <summary>
        /// Produces the same SQL as the through search; LineageTable exposes the first FROM clause
        /// so callers can add their own conditions on the link table.
        /// </summary>
        private class RelatedThroughHierarchySearchSelectStatement : RelatedThroughSearchSelectStatement, IRelatedHierarchySearchBuilder
        {
            public RelatedThroughHierarchySearchSelectStatement(string tableName, string keyColumnName, string relatedColumnName, SearchBuilder relatedSearchBuilder) : base(tableName, keyColumnName, relatedColumnName, relatedSearchBuilder)
            {
            }

            public FromClause LineageTable { get { return FromClauses[0]; } }
        }

        /// <summary>
        /// Selects the AA IDs of asset-audit rows whose audit row, joined on auditKeyColumn =
        /// AuditID, has its auditColumn value in the nested results. ByAsset, NowOnly and
        /// ApplyAttributeFilter do nothing for this kind.
        /// </summary>
        private class AssetAuditSearchSelectStatement : SimpleSelectStatement, IRelatedSearchBuilder
        {
            public AssetAuditSearchSelectStatement(string assetAuditTable, string auditTable, string auditKeyColumn, string auditColumn, SearchBuilder relatedBuilder)
            {
                this.RelatedSearchBuilder = relatedBuilder;

                AliasGenerator generate = relatedBuilder._generate;

                FromClause audited = From(assetAuditTable, generate.Alias("AA"));
                JoinClause counted = audited.Join(auditTable, generate.Alias("A"));
                counted.OnFieldsEqual(auditKeyColumn, "AuditID");

                this.Select(audited["ID"]);

                Join(relatedBuilder.TempTable, relatedBuilder.TempTable.Name)
                    .OnFieldEqual("ID", counted[auditColumn]);
            }

            public SearchBuilder RelatedSearchBuilder { get; private set; }

            public void ByAsset(string tableName) { }

            public void NowOnly() { }

            public void ApplyAttributeFilter(AttributeDefinition attribDef) { }
        }

        public ITextSearchBuilder SearchText(string searchText, string stringTableName)
        {
            // An equal pair of search text and string table reuses the statement, so later
            // WhereAttributeIs calls widen the same Definition list.
            return FindTextSearch(searchText, stringTableName) ?? MakeTextSearch(searchText, stringTableName);
        }

        private TextSearchSelectStatement FindTextSearch(string searchText, string stringTableName)
        {
            return this._textSearches.FirstOrDefault(s => s.SearchText == searchText && s.StringTableName == stringTableName);
        }

        private TextSearchSelectStatement MakeTextSearch(string searchText, string stringTableName)
        {
            var statement = new TextSearchSelectStatement(searchText, stringTableName, this._generate);

            this._textSearches.Add(statement);
            AppendUnion(statement);

            return statement;
        }

        public IRelatedSearchBuilder SearchRelatedTo(string tableName, string columnName)
        {
            return FindRelatedSearch(tableName, columnName) ?? MakeRelatedSearch(tableName, columnName);
        }

        private RelatedSearchSelectStatement FindRelatedSearch(string tableName, string columnName)
        {
            return this._relatedSearches.FirstOrDefault(s => s.TableName == tableName && s.ColumnName == columnName);
        }

        private RelatedSearchSelectStatement MakeRelatedSearch(string tableName, string columnName)
        {
            // The nested builder starts empty and the caller fills it through
            // RelatedSearchBuilder. Its INSERT then goes to the front of the batch, ahead of this
            // builder's INSERT that joins its table.
            SearchBuilder related = new SearchBuilder(this._batch, this._map, this._generate, this._instigator);
            var statement = new RelatedSearchSelectStatement(tableName, columnName, related);
            
            this._relatedSearches.Add(statement);
            AppendUnion(statement);

            return statement;
        }

        public IRelatedSearchBuilder SearchRelatedFrom(string tableName, string columnName)
        {
            return FindRelatedFromSearch(tableName, columnName) ?? MakeRelatedFromSearch(tableName, columnName);
        }

        private RelatedFromSearchSelectStatement FindRelatedFromSearch(string tableName, string columnName)
        {
            return this._relatedFromSearches.FirstOrDefault(s => s.TableName == tableName && s.ColumnName == columnName);
        }

        private RelatedFromSearchSelectStatement MakeRelatedFromSearch(string tableName, string columnName)
        {
            SearchBuilder related = new SearchBuilder(this._batch, this._map, this._generate, this._instigator);
            var statement = new RelatedFromSearchSelectStatement(tableName, columnName, related);

            this._relatedFromSearches.Add(statement);
            AppendUnion(statement);

            return statement;
        }

        public IRelatedSearchBuilder SearchRelatedThrough(string tableName, string keyColumnName, string relatedColumnName)
        {
            // This search is never looked up or recorded, so repeated calls with the same
            // arguments add separate union members, each with its own nested builder.
            SearchBuilder related = new SearchBuilder(this._batch, this._map, this._generate, this._instigator);
            var statement = new RelatedThroughSearchSelectStatement(tableName, keyColumnName, relatedColumnName, related);

            AppendUnion(statement);

            return statement;
        }

        public IRelatedHierarchySearchBuilder SearchRelatedHierarchyThrough(string tableName, string keyColumnName, string relatedColumnName)
        {
            SearchBuilder related = new SearchBuilder(this._batch, this._map, this._generate, this._instigator);
            var statement = new RelatedThroughHierarchySearchSelectStatement(tableName, keyColumnName, relatedColumnName, related);

            AppendUnion(statement);

            return statement;
        }

        public IRelatedSearchBuilder SearchAssetAudit(string assetAuditTable, string auditTable, string auditKeyColumn, string auditColumn)
        {
            SearchBuilder related = new SearchBuilder(this._batch, this._map, this._generate, this._instigator);
            var statement = new AssetAuditSearchSelectStatement(assetAuditTable, auditTable, auditKeyColumn, auditColumn, related);

            AppendUnion(statement);

            return statement;
        }
    }
}
