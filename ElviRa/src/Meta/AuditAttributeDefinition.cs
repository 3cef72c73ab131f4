/*
 * Defines attributes whose values are read from a table reached through an audit join rather than
 * from the asset's own columns. The abstract base resolves every value the same way: a subclass's
 * JoinAudit picks the begin, end or creation audit join, and GetField reads RelatedColumn from
 * that join. Selection, ordering, predicates and aggregates all go through GetField. There are two
 * query paths. One works on an AssetJoin; the other works on a SelectStatement plus a map, and
 * builds moment joins and caches them in that map. Date variants convert time zones and turn date
 * comparisons into audit ID comparisons. Text variants read through a string store, and relation
 * variants join onward to another asset type.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using ElviRa.Relational;
using ElviRa.Utility;

namespace ElviRa.Meta
{

    /// <summary>
    /// Base for all audit-backed attributes. Each subclass must supply the AssetJoin form of
    /// JoinAudit. The select-based form may be left to the default below, which calls
    /// ThrowNotSupported.
    /// </summary>
    internal abstract class AuditAttributeDefinition : AttributeDefinition
    {

        /// <summary>
        /// Name of the table joined to reach the value. In the select-based path it is joined onto
        /// the asset table with its own generated alias.
        /// </summary>
        protected readonly string RelatedTable;
        /// <summary>
        /// Column of RelatedTable that is matched against the moment row's AuditID for the begin
        /// audit, or its NextAuditID for the end audit.
        /// </summary>
        protected readonly string RelatedPKColumn;
        /// <summary>
        /// Column read from the audit join as the attribute's value; for relations it holds the
        /// related asset's ID.
        /// </summary>
        protected readonly string RelatedColumn;

        /// <summary>
        /// Returns the join clause that carries RelatedColumn. It is called on every
        /// AssetJoin-based GetField, so implementations delegate to the AssetJoin's own
        /// Enlist*Audit methods.
        /// </summary>
        protected abstract JoinClause JoinAudit(AssetJoin join);
        public AuditAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, attributetype, false, true, null, null, null, null, isbasic, true)
        {
            RelatedTable = relatedtable;
            RelatedPKColumn = relatedpkcolumn;
            RelatedColumn = relatedcolumn;
        }
        /// <summary>
        /// Copies the related table and column names from basedef, so a derived asset type reads
        /// the same audit columns as its base definition.
        /// </summary>
        public AuditAttributeDefinition(AssetType assettype, AuditAttributeDefinition basedef) : base(assettype, basedef)
        {
            RelatedTable = basedef.RelatedTable;
            RelatedPKColumn = basedef.RelatedPKColumn;
            RelatedColumn = basedef.RelatedColumn;
        }
        public override bool IsMultivalue
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Orders by its own value, which SetOrder sorts on directly.
        /// </summary>
        public override AttributeDefinition OrderByAttribute
        {
            get
            {
                return this;
            }
        }
        public override bool IsSearchable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Enlists against the builder's main projection and registers the result with the builder.
        /// </summary>
        public override void SetSelect(SelectBuilder builder, AttributeDefinition originator)
        {
            builder.AddSelectedAttribute(Enlist(builder.ProjectionMain, originator));
        }
        /// <summary>
        /// ApplyViewSecurity runs before the audit column is enlisted. When FromDb is set, the
        /// column is wrapped so database values pass through that transformer; date subclasses
        /// always return a transformer, so they always take the transform branch.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            join.ApplyViewSecurity();
            FromClause.Field field = GetField(join);
            SelectColumn sc = join.EnlistColumn(field, Token);
            return (FromDb == null) ? (SelectedAttribute)new SimpleSelectedAttribute(originator, sc) : new TransformSelectedAttribute(originator, sc, FromDb);
        }

        /// <summary>
        /// Sorts on the joined audit column, mapping Order.Ascending to Sort.Ascending and every
        /// other value to Sort.Descending.
        /// </summary>
        public override void SetOrder(Order direction, AssetJoin join)
        {
            join.ApplyViewSecurity();
            FromClause.Field column = GetField(join);
            join.SelectStatement.OrderBy(column, direction == Order.Ascending ? Sort.Ascending : Sort.Descending);
        }

        /// <summary>
        /// Inequality and LIKE are rejected before any join is added. The comparison value is
        /// converted with ToDb, which is null here and set only by the date subclass.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            InequalityAndLikeNotSupported(op);
            join.ApplyViewSecurity();
            FromClause.Field field = GetField(join);
            return InternalBuildPredicate(field, op, polarity, value, ToDb);
        }

        /// <summary>
        /// Same comparison as above, but the field comes from the select-based join path, which
        /// builds or reuses moment joins through the map.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            InequalityAndLikeNotSupported(op);
            FromClause.Field field = GetField(select, table, map, generate, momentslice);
            return InternalBuildPredicate(field, op, polarity, value, ToDb);
        }

        /// <summary>
        /// Returns the bare audit column; Select and SelectAggregate both build on this expression.
        /// </summary>
        public override Expression GetExpression(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            return GetField(select, table, map, generate, momentslice);
        }
        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            return select.Select(GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity));
        }
        /// <summary>
        /// Wraps the audit column in the aggregate and gives the result an alias from
        /// GenerateAlias.
        /// </summary>
        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            Expression expression = GetExpression(select, table, map, generate, instigator, momentslice, assetIdentity);
            return select.Select(aggregation.Aggregate(expression), GenerateAlias(aggregation, generate));
        }

        /// <summary>
        /// Virtual so the text subclass can read the value through its string store instead of
        /// straight off the join.
        /// </summary>
        protected virtual FromClause.Field GetField(AssetJoin join)
        {
            JoinClause jc = JoinAudit(join);
            return jc[RelatedColumn];
        }

        /// <summary>
        /// Select-based counterpart: the join comes from the select-based JoinAudit, which
        /// subclasses route to the Enlist*Audit helpers below.
        /// </summary>
        protected virtual FromClause.Field GetField(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            JoinClause jc = JoinAudit(select, table, map, generate, momentslice);
            return jc[RelatedColumn];
        }

        /// <summary>
        /// Default for subclasses that only handle the AssetJoin path. The text attribute classes
        /// keep this default, so their select-based queries reach ThrowNotSupported.
        /// </summary>
        protected virtual JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Returns the moment table for this select, reusing one already saved in map so that
        /// several audit attributes share one join. When the asset type has subtypes, the asset
        /// table is enlisted, promoted to an inner join, and matched on its AssetType column.
        /// Otherwise the moments are joined straight onto fromtable and matched against this type's
        /// token.
        /// </summary>
        private FromClause GetMomentTable(SelectStatement select, FromClauseWrapper fromtable, IDictionary map, AliasGenerator generate, Expression momentslice)
        {

            FromClause momenttable = LookupMomentTable(map, select);
            if (momenttable == null)
            {
                if (AssetType.HasTypes)
                {
                    FromClause assetTable = AssetType.EnlistAssetTable(select, fromtable, map, generate, momentslice);
                    assetTable.PromoteToInner();
                    JoinClause join = JoinMoments((FromClauseWrapper)assetTable, generate, momentslice);
                    join.OnFieldsEqual("AssetType", "AssetType");
                    momenttable = SaveMomentTable(join, map, select);
                }
                else
                {
                    JoinClause join = JoinMoments(fromtable, generate, momentslice);
                    join.OnFieldEqual("AssetType", AssetType.TokenExpression);
                    momenttable = SaveMomentTable(join, map, select);
                }
            }
            return momenttable;
        }

        /// <summary>
        /// Joins the audit view that pairs each audit row with the next one for the same asset. A
        /// null moment slice uses the "_Now" view with no further filter. Otherwise only the row
        /// whose range contains the slice is kept: AuditID &lt;= slice &lt; NextAuditID, or no
        /// NextAuditID. Example: slice 50 matches a row with AuditID 40 and NextAuditID 60, but not
        /// a row with AuditID 60.
        /// </summary>
        private JoinClause JoinMoments(FromClauseWrapper myTable, AliasGenerator generate, Expression momentslice)
        {

            bool isNullMomentSlice = Expression.Null() == momentslice;
            string assetAuditView = isNullMomentSlice ? "AssetAuditWithNext_Now" : "AssetAuditWithNext";
            // The alias is derived from the asset type's token plus "_Moment", so each asset type
            // gets a distinct moment alias.
            JoinClause join = myTable.Unwrapped.InnerJoin(assetAuditView, generate.Alias(AssetType.Token + "_Moment"));
            join.OnFieldEqual("ID", myTable.Key);
            if (!isNullMomentSlice)
            {
                join.On(Predicate.LessOrEqual(join["AuditID"], momentslice));
                join.On(Predicate.Or(Predicate.IsNull(join["NextAuditID"]), Predicate.LessThan(momentslice, join["NextAuditID"])));
            }
            return join;
        }

        /// <summary>
        /// Reuses the AssetJoin's begin audit when the table is already registered in map.
        /// Otherwise it inner-joins RelatedTable on the moment row's AuditID, so only rows with a
        /// matching begin audit survive.
        /// </summary>
        protected JoinClause EnlistBeginAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {

            AssetJoin ajoin = AssetJoin.LookupByTable(table.Unwrapped, map);
            if (ajoin != null)
            {
                return ajoin.EnlistBeginAudit();
            }

            Expression identityFromMomentTable = GetMomentTable(select, table, map, generate, momentslice)["AuditID"];


            JoinClause join = table.Unwrapped.InnerJoin(RelatedTable, generate.Alias(RelatedTable));
            join.OnFieldEqual(RelatedPKColumn, identityFromMomentTable);
            return join;

        }

        /// <summary>
        /// The end audit is left-joined so that assets without an end keep their row, with null
        /// values. With a null moment slice there is no following audit, so the join condition is
        /// false and the value is always null. Otherwise NextAuditID is used, and it is null for
        /// the latest audit row.
        /// </summary>
        protected JoinClause EnlistEndAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {

            AssetJoin ajoin = AssetJoin.LookupByTable(table.Unwrapped, map);
            if (ajoin != null)
            {
                return ajoin.EnlistEndAudit();
            }

            Expression identityFromMomentTable = ReferenceEquals(momentslice, Expression.Null()) ? null : GetMomentTable(select, table, map, generate, momentslice)["NextAuditID"];

            JoinClause join = table.Unwrapped.LeftJoin(RelatedTable, generate.Alias(RelatedTable));
            if (identityFromMomentTable != null)
            {
                join.OnFieldEqual(RelatedPKColumn, identityFromMomentTable);
            }
            else
            {
                join.On(Predicate.False());
            }
            return join;

        }

        /// <summary>
        /// Reuses the AssetJoin's creation audit when one is registered. Otherwise it enlists the
        /// asset table and hands it to AssetJoin's static creation-audit join, so both paths build
        /// the creation join the same way.
        /// </summary>
        protected JoinClause EnlistCreationAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {

            AssetJoin ajoin = AssetJoin.LookupByTable(table.Unwrapped, map);
            if (ajoin != null)
            {
                return ajoin.EnlistCreationAudit();
            }

            FromClause assetTable = AssetType.EnlistAssetTable(select, table, map, generate, momentslice);
            return AssetJoin.EnlistCreationAudit(assetTable, map, generate, AssetType);

        }

        /// <summary>
        /// Null in the base class, so values are read unconverted; the date subclass overrides both
        /// transformers.
        /// </summary>
        protected virtual ITransformer FromDb
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Null in the base class, so predicate values are written as given.
        /// </summary>
        protected virtual ITransformer ToDb
        {
            get
            {
                return null;
            }
        }

    }

    /// <summary>
    /// Date-valued audit attributes. When _toLocal is set, values are shown in local time and
    /// converted back to UTC for comparisons; when it is null, values are only marked as UTC.
    /// Comparisons against the AssetJoin are rewritten to compare audit IDs, not dates.
    /// </summary>
    internal abstract class DateAuditAttributeDefinition : AuditAttributeDefinition
    {
        private readonly UTCToLocal _toLocal;
        public DateAuditAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, string relatedtable, string relatedpkcolumn, string relatedcolumn, UTCToLocal toLocal, bool isbasic) : base(name, assettype, attributetype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
            _toLocal = toLocal;
        }
        public DateAuditAttributeDefinition(AssetType assettype, DateAuditAttributeDefinition basedef) : base(assettype, basedef)
        {
            _toLocal = basedef._toLocal;
        }
        /// <summary>
        /// The local-time variant is refused on the select-based path. Example: Token "X" yields a
        /// message suggesting "XUTC".
        /// </summary>
        public override SelectColumn Select(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            if (_toLocal != null)
            {
                ThrowNotSupported(string.Format("{0} is not supported in this query. Try {1}.", Token, Token + "UTC"));
            }
            return base.Select(select, table, map, generate, instigator, momentslice, assetIdentity);
        }
        /// <summary>
        /// Same refusal for aggregates: only the UTC form can be aggregated on this path.
        /// </summary>
        public override SelectColumn SelectAggregate(SelectStatement select, FromClauseWrapper table, IAggregateOperation aggregation, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            if (_toLocal != null)
            {
                ThrowNotSupported(string.Format("{0} is not supported in this query. Try {1}.", Token, Token + "UTC"));
            }
            return base.SelectAggregate(select, table, aggregation, map, generate, instigator, momentslice, assetIdentity);
        }
        /// <summary>
        /// Never null, so Enlist always wraps the column: either a local-time conversion or a UTC
        /// marker.
        /// </summary>
        protected override ITransformer FromDb
        {
            get
            {
                return _toLocal ?? MarkAsUTC.Instance;
            }
        }
        /// <summary>
        /// Converts local input back to UTC; it is null when the attribute is already UTC, and
        /// predicate values are then used as given.
        /// </summary>
        protected override ITransformer ToDb
        {
            get
            {
                return _toLocal == null ? null : _toLocal.ToUtc;
            }
        }
        /// <summary>
        /// Expression holding the audit ID of this attribute's moment, compared against an audit ID
        /// looked up from the date.
        /// </summary>
        protected abstract Expression GetMomentField(AssetJoin join);

        /// <summary>
        /// Unlike the base class, this rejects only LIKE, because dates allow Less and Greater. A
        /// list with exactly one element is unwrapped and optimized like a scalar. Lists of any
        /// other length go to the base BuildPredicate, which compares the joined date column.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            LikeNotSupported(op);
            if (value.IsList())
            {
                object[] values = ((System.Collections.IEnumerable)value).Cast<object>().ToArray();
                if (values.Length != 1)
                {
                    return base.BuildPredicate(op, polarity, values, statement, join);
                }
                value = values[0];
            }
            return BuildOptimizedPredicate(op, polarity, value, statement, join);
        }

        /// <summary>
        /// Compares audit IDs instead of dates. Exists becomes a null check. A DB.Null value maps
        /// Equal to IS NULL, Greater to IS NOT NULL, and Less to a constant, since nothing is
        /// earlier than null.
        /// </summary>
        private Predicate BuildOptimizedPredicate(OpType op, bool polarity, object value, SelectStatement select, AssetJoin join)
        {
            join.ApplyViewSecurity();
            Expression expression = GetMomentField(join);
            switch (op)
            {
                case OpType.Exists:
                    return polarity ? Predicate.IsNotNull(expression) : Predicate.IsNull(expression);
                default:
                    if (value == DB.Null)
                    {
                        switch (op)
                        {
                            case OpType.Equal:
                                // With a null value, Equal means the moment is missing, and the
                                // negated form means it is present.
                                return polarity ? Predicate.IsNull(expression) : Predicate.IsNotNull(expression);
                            case OpType.Less:
                                return polarity ? Predicate.False() : Predicate.True();
                            case OpType.Greater:
                                return polarity ? Predicate.IsNotNull(expression) : Predicate.IsNull(expression);
                        }
                    }
                    // Resolves the date to an audit ID held in a batch variable; see
                    // GetValueExpression for which audit row is chosen.
                    Expression valuex = GetValueExpression(op, polarity, value, join.Builder.Batch, join.Generate);
                    switch (op)
                    {
                        case OpType.Equal:
                            // Negated equality also matches rows where either side is null, so a
                            // missing moment counts as "not equal".
                            return polarity ? Predicate.Equal(expression, valuex) : Predicate.Or(Predicate.IsNull(valuex), Predicate.IsNull(expression), Predicate.NotEqual(expression, valuex));
                        case OpType.Less:
                            // Example: audits with ID 7 at 10:00 and ID 8 at 11:00, value 10:30.
                            // Less finds the latest audit before 10:30, ID 7, and keeps moments <=
                            // 7. Negated Less finds the earliest audit at or after 10:30, ID 8,
                            // and keeps moments >= 8.
                            return polarity ? Predicate.LessOrEqual(expression, valuex) : Predicate.GreaterOrEqual(expression, valuex);
                        case OpType.Greater:
                            // Same example for Greater: the earliest audit after 10:30 is ID 8, so
                            // moments >= 8 are kept. The negated form finds the latest audit at or
                            // before 10:30, ID 7, and keeps moments <= 7.
                            return polarity ? Predicate.GreaterOrEqual(expression, valuex) : Predicate.LessOrEqual(expression, valuex);
                    }
                    break;
            }
            ThrowNotSupported();
            return null;
        }

        /// <summary>
        /// Declares a fresh Int32 variable and inserts a TOP 1 query at the front of the batch, so
        /// it runs before the main statement and assigns the chosen Audit.ID to the variable. Each
        /// call generates new aliases, so several date predicates in one query each get their own
        /// variable.
        /// </summary>
        private Expression GetValueExpression(OpType op, bool polarity, object value, Batch batch, AliasGenerator generate)
        {
            Variable moment = batch.Variable(generate.Alias("Moment"), DbType.Int32);
            SimpleSelectStatement select = new SimpleSelectStatement() { TopOne = true };
            batch.Statements.Insert(0, select);
            FromClause table = select.From("Audit", generate.Alias("Audit"));
            Func<Expression, Expression, Predicate> comparer = null;
            switch (op)
            {
                // Equal takes an audit whose ChangeDateUTC equals the value exactly; no ordering
                // is applied.
                case OpType.Equal:
                    comparer = Predicate.Equal;
                    break;
                case OpType.Less:
                    comparer = polarity ? new Func<Expression, Expression, Predicate>(Predicate.LessThan) : Predicate.GreaterOrEqual;
                    // The ordering picks the audit nearest to the value: descending takes the
                    // latest one before it, ascending the earliest one at or after it.
                    select.OrderBy(table["ChangeDateUTC"], polarity ? Sort.Descending : Sort.Ascending);
                    break;
                case OpType.Greater:
                    comparer = polarity ? new Func<Expression, Expression, Predicate>(Predicate.GreaterThan) : Predicate.LessOrEqual;
                    select.OrderBy(table["ChangeDateUTC"], polarity ? Sort.Ascending : Sort.Descending);
                    break;
            }
            // The value is converted to UTC when ToDb exists and is written as a literal of the
            // attribute's DbType.
            select.Where(comparer(table["ChangeDateUTC"], Expression.Literal(ToDb?.Transform(value) ?? value, DbType)));
            select.Assign(moment, table["ID"]);
            return moment;
        }
    }

    /// <summary>
    /// Date of the audit that began the current version, compared through the AssetJoin's
    /// AuditBegin moment.
    /// </summary>
    internal class AuditBeginAttributeDefinition : DateAuditAttributeDefinition
    {
        public AuditBeginAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, string relatedtable, string relatedpkcolumn, string relatedcolumn, UTCToLocal toLocal, bool isbasic) : base(name, assettype, attributetype, relatedtable, relatedpkcolumn, relatedcolumn, toLocal, isbasic)
        {
        }
        public AuditBeginAttributeDefinition(AssetType assettype, AuditBeginAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's begin audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistBeginAudit();
        }
        /// <summary>
        /// Select-based path: uses the begin-audit helper, which may build a moment join.
        /// </summary>
        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistBeginAudit(select, table, map, generate, momentslice);
        }
        /// <summary>
        /// Audit ID at which the current version began.
        /// </summary>
        protected override Expression GetMomentField(AssetJoin join)
        {
            return join.AuditBegin;
        }
    }

    /// <summary>
    /// Date of the audit that ended the version, compared through AuditEnd; it is null for a
    /// version that is still current.
    /// </summary>
    internal class AuditEndAttributeDefinition : DateAuditAttributeDefinition
    {
        public AuditEndAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, string relatedtable, string relatedpkcolumn, string relatedcolumn, UTCToLocal toLocal, bool isbasic) : base(name, assettype, attributetype, relatedtable, relatedpkcolumn, relatedcolumn, toLocal, isbasic)
        {
        }
        public AuditEndAttributeDefinition(AssetType assettype, AuditEndAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's end audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistEndAudit();
        }
        /// <summary>
        /// Select-based path: uses the end-audit helper, which left-joins RelatedTable.
        /// </summary>
        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistEndAudit(select, table, map, generate, momentslice);
        }
        /// <summary>
        /// Audit ID at which the version ended.
        /// </summary>
        protected override Expression GetMomentField(AssetJoin join)
        {
            return join.AuditEnd;
        }
    }

    /// <summary>
    /// Date of the asset's creation audit, compared through CreationMoment.
    /// </summary>
    internal class CreationAuditAttributeDefinition : DateAuditAttributeDefinition
    {
        public CreationAuditAttributeDefinition(string name, AssetType assettype, AttributeType attributetype, string relatedtable, string relatedpkcolumn, string relatedcolumn, UTCToLocal toLocal, bool isbasic) : base(name, assettype, attributetype, relatedtable, relatedpkcolumn, relatedcolumn, toLocal, isbasic)
        {
        }
        public CreationAuditAttributeDefinition(AssetType assettype, CreationAuditAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's creation audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistCreationAudit();
        }
        /// <summary>
        /// Select-based path: uses the creation-audit helper.
        /// </summary>
        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistCreationAudit(select, table, map, generate, momentslice);
        }
        /// <summary>
        /// Audit ID of the creation moment.
        /// </summary>
        protected override Expression GetMomentField(AssetJoin join)
        {
            return join.CreationMoment;
        }
    }

    /// <summary>
    /// Text-valued audit attributes, always of type Text. Values are read through a
    /// StringStoreModel built from the attribute name and RelatedColumn. The copy constructor
    /// shares basedef's store instance. Subclasses override only the AssetJoin form of JoinAudit.
    /// </summary>
    internal abstract class AuditTextAttributeDefinition : AuditAttributeDefinition
    {
        private readonly StringStoreModel _strings;

        public AuditTextAttributeDefinition(string name, AssetType assettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, ElviRa.AttributeType.Text, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
            _strings = new StringStoreModel(name, relatedcolumn);
        }
        public AuditTextAttributeDefinition(AssetType assettype, AuditTextAttributeDefinition basedef) : base(assettype, basedef)
        {
            _strings = basedef._strings;
        }

        /// <summary>
        /// Reads the string through the store, joined onto the audit clause, using the join's map
        /// and alias generator.
        /// </summary>
        protected override FromClause.Field GetField(AssetJoin join)
        {
            JoinClause jc = JoinAudit(join);
            return _strings.GetField(jc, join.Map, join.Generate);
        }

        /// <summary>
        /// Full-text search runs against the string store's table and is limited to rows for this
        /// attribute's name.
        /// </summary>
        protected override void InternalSetFind(string searchText, SearchBuilder searchBuilder)
        {
            searchBuilder.SearchText(searchText, _strings.Table).WhereAttributeIs(Name);
        }

    }

    /// <summary>
    /// Text from the begin audit.
    /// </summary>
    internal class AuditBeginTextAttributeDefinition : AuditTextAttributeDefinition
    {
        public AuditBeginTextAttributeDefinition(string name, AssetType assettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
        }
        public AuditBeginTextAttributeDefinition(AssetType assettype, AuditBeginTextAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's begin audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistBeginAudit();
        }
    }

    /// <summary>
    /// Text from the end audit.
    /// </summary>
    internal class AuditEndTextAttributeDefinition : AuditTextAttributeDefinition
    {
        public AuditEndTextAttributeDefinition(string name, AssetType assettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
        }
        public AuditEndTextAttributeDefinition(AssetType assettype, AuditEndTextAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's end audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistEndAudit();
        }
    }

    /// <summary>
    /// Text from the creation audit.
    /// </summary>
    internal class CreationAuditTextAttributeDefinition : AuditTextAttributeDefinition
    {
        public CreationAuditTextAttributeDefinition(string name, AssetType assettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
        }
        public CreationAuditTextAttributeDefinition(AssetType assettype, CreationAuditTextAttributeDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's creation audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistCreationAudit();
        }
    }

    /// <summary>
    /// Relation-valued audit attributes: RelatedColumn holds the ID of an asset of
    /// _parentassettype. Selecting and filtering join on to that asset and delegate to its ID
    /// attribute. No reciprocal relation is exposed.
    /// </summary>
    internal abstract class AuditRelationDefinition : AuditAttributeDefinition
    {

        /// <summary>
        /// Asset type that RelatedColumn points to; it is returned as RelatedAssetType.
        /// </summary>
        private readonly AssetType _parentassettype;

        public AuditRelationDefinition(string name, AssetType assettype, AssetType parentassettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, ElviRa.AttributeType.Relation, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
            _parentassettype = parentassettype;
        }

        public AuditRelationDefinition(AssetType assettype, AuditRelationDefinition basedef) : base(assettype, basedef)
        {
            _parentassettype = basedef._parentassettype;
        }
        public override AssetType RelatedAssetType
        {
            get
            {
                return _parentassettype;
            }
        }
        public override AttributeDefinition ReciprocalRelation
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Orders by a dotted path through the relation. Example: if Name is "Owner" and the
        /// related type orders by "Name", this looks up "Owner.Name" on the owning asset type.
        /// </summary>
        public override AttributeDefinition OrderByAttribute
        {
            get
            {
                return AssetType.GetAttributeDefinition(Name + "." + RelatedAssetType.DefaultOrderByAttribute.Name);
            }
        }
        /// <summary>
        /// Displays by a dotted path built the same way from the related type's default display
        /// attribute.
        /// </summary>
        public override AttributeDefinition DisplayByAttribute
        {
            get
            {
                return AssetType.GetAttributeDefinition(Name + "." + RelatedAssetType.DefaultDisplayByAttribute.Name);
            }
        }
        /// <summary>
        /// Selects the related asset's ID through a join to that asset, not the raw audit column.
        /// </summary>
        public override SelectedAttribute Enlist(AssetJoin join, AttributeDefinition originator)
        {
            AssetJoin ajoin = JoinTo(join);
            return RelatedAssetType.IDAttribute.Enlist(ajoin, originator);
        }
        /// <summary>
        /// Joins the related asset on RelatedColumn using the moment slice adjusted by
        /// EffectiveMomentSlice.
        /// </summary>
        protected override AssetJoin InternalJoinTo(AssetJoin join)
        {
            JoinClause jc = JoinAudit(join);
            FromClause.Field field = jc[RelatedColumn];
            return join.JoinTo(field, RelatedAssetType, EffectiveMomentSlice(join.JoinMomentSlice));
        }

        /// <summary>
        /// Rejects inequality and LIKE, then lets the related asset's ID attribute build the
        /// comparison on the joined asset.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement statement, AssetJoin join)
        {
            InequalityAndLikeNotSupported(op);
            AssetJoin ajoin = JoinTo(join);
            return RelatedAssetType.IDAttribute.BuildPredicate(op, polarity, value, statement, ajoin);
        }

        /// <summary>
        /// momentslice is passed by ref, so JoinTo updates it before the ID predicate is built
        /// against the joined table.
        /// </summary>
        public override Predicate BuildPredicate(OpType op, bool polarity, object value, SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, Expression momentslice, Expression assetIdentity)
        {
            InequalityAndLikeNotSupported(op);
            FromClauseWrapper ft = JoinTo(select, table, map, generate, instigator, ref momentslice, assetIdentity);
            return RelatedAssetType.IDAttribute.BuildPredicate(op, polarity, value, select, ft, map, generate, instigator, EffectiveMomentSlice(momentslice), assetIdentity);
        }

        /// <summary>
        /// The slice is adjusted before the related table is enlisted, because EnlistTable uses it
        /// to pick that asset's rows. The caller sees the adjusted slice through the ref parameter.
        /// </summary>
        public override FromClauseWrapper JoinTo(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression instigator, ref Expression momentslice, Expression assetIdentity)
        {
            JoinClause jc = JoinAudit(select, table, map, generate, momentslice);
            FromClause.Field field = jc[RelatedColumn];
            momentslice = EffectiveMomentSlice(momentslice);
            FromClause jassettype = RelatedAssetType.EnlistTable(select, jc, map, generate, momentslice);
            jassettype.OnFieldEqual("ID", field);
            return (FromClauseWrapper)jassettype;
        }
    }

    /// <summary>
    /// Relation taken from the begin audit. It also supports searching for related assets.
    /// </summary>
    internal class AuditBeginRelationDefinition : AuditRelationDefinition
    {
        public AuditBeginRelationDefinition(string name, AssetType assettype, AssetType parentassettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, parentassettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
        }

        public AuditBeginRelationDefinition(AssetType assettype, AuditBeginRelationDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's begin audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistBeginAudit();
        }
        /// <summary>
        /// Select-based path: uses the begin-audit helper.
        /// </summary>
        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistBeginAudit(select, table, map, generate, momentslice);
        }

        /// <summary>
        /// Searches the current audit view through RelatedTable. When IsDowncast is set, the search
        /// is also restricted to the related type's current read table.
        /// </summary>
        public override SearchBuilder FindRelated(SearchBuilder searchBuilder)
        {
            SearchBuilder.IRelatedSearchBuilder search = searchBuilder.SearchAssetAudit("AssetAuditWithNext_Now", RelatedTable, RelatedPKColumn, RelatedColumn);
            if (IsDowncast)
            {
                search.ByAsset(RelatedAssetType.ReadTableNow);
            }
            return search.RelatedSearchBuilder;
        }
    }

    /// <summary>
    /// Relation taken from the end audit. It has no related-asset search.
    /// </summary>
    internal class AuditEndRelationDefinition : AuditRelationDefinition
    {
        public AuditEndRelationDefinition(string name, AssetType assettype, AssetType parentassettype, string relatedtable, string relatedpkcolumn, string relatedcolumn, bool isbasic) : base(name, assettype, parentassettype, relatedtable, relatedpkcolumn, relatedcolumn, isbasic)
        {
        }
        public AuditEndRelationDefinition(AssetType assettype, AuditEndRelationDefinition basedef) : base(assettype, basedef)
        {
        }
        /// <summary>
        /// AssetJoin path: reuses the join's end audit.
        /// </summary>
        protected override JoinClause JoinAudit(AssetJoin join)
        {
            return join.EnlistEndAudit();
        }
        /// <summary>
        /// Select-based path: uses the end-audit helper, so the relation is null while the version
        /// is current.
        /// </summary>
        protected override JoinClause JoinAudit(SelectStatement select, FromClauseWrapper table, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            return EnlistEndAudit(select, table, map, generate, momentslice);
        }
    }

}
