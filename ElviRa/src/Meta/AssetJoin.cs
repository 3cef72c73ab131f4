/*
 * Builds one asset type's share of a SQL select. It enlists the asset's main table and its side
 * tables (moment rows, audit rows, creation audit) into a SelectStatement. Each is cached in this
 * join's _tables list or in the builder's shared Map, so repeated requests return the same clause.
 * JoinTo, JoinFrom and JoinPrior create child AssetJoins kept in _joins, and
 * ExcludeDeletedOnDescendants and ReceiveInnerPromotion walk that tree. History handling depends
 * on MomentSlice: when it is not Expression.Null(), moment rows are bracketed by the slice.
 * Inner-join promotion has two phases: SetInnerPromotionStatus records nominations and vetoes, and
 * ReceiveInnerPromotion later applies them down the tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Relational;
using SelectStatement = ElviRa.Relational.SelectStatement;

namespace ElviRa.Meta
{
	internal class AssetJoin
    {
	    #region Variable Declarations
		public readonly AssetType AssetType;
		public readonly SelectBuilder Builder;
		public readonly SelectStatement SelectStatement;
		/// <summary>
		/// Identity used by LookupJoinedAsset to reuse a child join. It holds the MakeJoinKey
		/// string, a caller-supplied key or a foreign key column name, and stays null for joins
		/// built by the DaddySelectBuilder constructors.
		/// </summary>
		private readonly object _joinkey;
	    public readonly Expression MomentSlice;
	    /// <summary>
	    /// Lazily created audit joins. Caching them adds each Audit join to the statement at most
	    /// once per AssetJoin.
	    /// </summary>
	    private JoinClause _beginaudit;
		private JoinClause _endaudit;
		private JoinClause _creationaudit;
		/// <summary>
		/// Child join to the prior audit version, created once by JoinPrior.
		/// </summary>
		private AssetJoin _joinprior;
		/// <summary>
		/// When null, AuditBegin fills it from MomentTable["AuditID"] on first read. Callers that
		/// already have a moment row set it first to avoid a second moment table.
		/// </summary>
		public Expression BeginAudits;
		/// <summary>
		/// Cached AuditEnd value. JoinPrior sets it directly; otherwise the first historical read
		/// of AuditEnd fills it from EndAuditsValueProvider.
		/// </summary>
		private Expression EndAudits;
		public Func<Expression> EndAuditsValueProvider;
	    /// <summary>
	    /// Supplied by the builder and evaluated on each read of AssetIdentity, so it yields the
	    /// identity of whatever join the builder's delegate points at when it is called.
	    /// </summary>
	    public readonly Func<Expression> GetIdentity;
		/// <summary>
		/// Set by DaddySelectBuilder when no moment slice was given and every audit row of the
		/// asset is selected.
		/// </summary>
		public bool IsFullHistorical;
		private readonly bool _isProjection;
		/// <summary>
		/// Null means no opinion, true means nominated and false means vetoed. A veto is never
		/// undone by later nominations.
		/// </summary>
		private bool? _nominationState;
	    #endregion
        /*Every other constructor chains here, so each AssetJoin starts with the default end-audit provider*/
        private AssetJoin()
        {
            // Default end-audit source, evaluated lazily by AuditEnd, so MomentTable is enlisted
            // only if an end audit is actually needed.
            EndAuditsValueProvider = () =>
            {
                return MomentTable["NextAuditID"];
            };
        }

        /*This constructor is called from DaddySelectBuilder*/
        public AssetJoin(AssetType assettype, SelectStatement statement, FromClause fromtable, SelectBuilder builder, Expression momentslice, Func<Expression> getIdentity)
            : this(assettype, statement, fromtable, builder, momentslice, getIdentity, false) { }

        /*This constructor is called from DaddySelectBuilder*/
        public AssetJoin(AssetType assettype, SelectStatement statement, FromClause fromtable, SelectBuilder builder, Expression momentslice,
            Func<Expression> getIdentity, bool isProjection)
            : this()
        {
            // Builder must be assigned before Map and Generate are read, because both properties
            // delegate to it.
            Builder = builder;
            GetIdentity = getIdentity;
            AssetType = assettype;
            SelectStatement = statement;
            MomentSlice = momentslice;
            // The first table passed to SaveSelectTable becomes MainTable (_tables[0]), so this
            // enlistment must come before any other table is saved.
            FromClause table = AssetType.EnlistTable(SelectStatement, fromtable, Map, Generate, MomentSlice);
            SaveSelectTable(table);
            _isProjection = isProjection;
        }

        /// <summary>
        /// Field initializers run before any constructor body, so _tables exists when the
        /// constructors call SaveSelectTable.
        /// </summary>
        private readonly IList<FromClause> _tables = new List<FromClause>();
        private readonly IList<AssetJoin> _joins = new List<AssetJoin>();

        /*This constructor is called from JoinTo(FromClause.Field, AssetType, Expression)*/
        public AssetJoin(AssetType assettype, SelectStatement statement, FromClause.Field fkfield, SelectBuilder builder, Expression momentslice, Func<Expression> getIdentity)
            : this(assettype, statement, fkfield.From, fkfield, MakeJoinKey(fkfield, assettype, momentslice), builder, momentslice, getIdentity) { }

        /*This constructor is called from JoinTo(FromClause, Expression, object, AssetType, Expression)*/
        private AssetJoin(AssetType assettype, SelectStatement statement, FromClause from, Expression fkfield, object joinkey,
            SelectBuilder builder, Expression momentslice, Func<Expression> getIdentity)
            : this()
        {
            Builder = builder;
            GetIdentity = getIdentity;
            AssetType = assettype;
            SelectStatement = statement;
            _joinkey = joinkey;
            MomentSlice = momentslice;
            // Reuses a table already stored in Map under joinkey, so two AssetJoins built with the
            // same key share one related table.
            FromClause table = EnlistRelatedTable(assettype, fkfield, joinkey, statement, from, Map, Generate, momentslice);
            SaveSelectTable(table);
        }

        /*This constructor is called from JoinFrom(string, AssetType, Expression)*/
        private AssetJoin(AssetType assettype, SelectStatement statement, FromClause parent, string fkcolumnname, SelectBuilder builder, Expression momentslice, Func<Expression> getIdentity)
            : this()
        {
            Builder = builder;
            GetIdentity = getIdentity;
            AssetType = assettype;
            SelectStatement = statement;
            _joinkey = fkcolumnname;
            MomentSlice = momentslice;
            FromClause table = AssetType.EnlistTable(SelectStatement, parent, Map, Generate, MomentSlice);
            // Reverse direction of JoinTo: the related table's fkcolumnname column must equal the
            // parent's ID.
            table.OnFieldEqual(fkcolumnname, parent["ID"]);
            SaveSelectTable(table);
        }

        /// <summary>
        /// Key text is built from the foreign key expression, the related type's Token and the
        /// slice, e.g. "F to T sliced by S". Equal texts make JoinTo return the existing child
        /// join.
        /// </summary>
        public static object MakeJoinKey(Expression fkfield, AssetType assettype, Expression momentslice)
        {
            return fkfield.ToString() + " to " + assettype.Token + " sliced by " + momentslice.ToString(); ;
        }

        public IDictionary Map
        {
            get
            {
                return Builder.Map;
            }
        }

        public AliasGenerator Generate
        {
            get
            {
                return Builder.Generate;
            }
        }

        public Expression Instigator
        {
            get
            {
                return Builder.Instigator;
            }
        }

        /// <summary>
        /// A join is historical whenever its slice is anything other than Expression.Null(),
        /// including a slice taken from a column.
        /// </summary>
        public bool IsHistorical
        {
            get
            {
                return MomentSlice != Expression.Null();
            }
        }

        /// <summary>
        /// Runs at most once per join because of AlreadySecure. The projection join in
        /// DaddySelectBuilder is created with AlreadySecure = true, so this call does nothing
        /// there.
        /// </summary>
        public void ApplyViewSecurity()
        {
            if (!AlreadySecure)
            {
                AssetType.ApplyViewSecurity(SelectStatement, MainTable, Map, Generate, Instigator, MomentSlice);
                AlreadySecure = true;
            }
        }

        /// <summary>
        /// Looks up key in the shared map. On a miss it enlists relatedtype's table, joins it on ID
        /// = fkfield and records it, and map.Add throws if a key is added twice. For example, two
        /// callers passing the same MakeJoinKey string get the same FromClause.
        /// </summary>
        public static FromClause EnlistRelatedTable(AssetType relatedtype, Expression fkfield, object key,
            SelectStatement select, FromClause fromtable, IDictionary map, AliasGenerator generate, Expression momentslice)
        {
            FromClause result = (FromClause)map[key];
            if (result == null)
            {
                result = relatedtype.EnlistTable(select, fromtable, map, generate, momentslice);
                result.OnFieldEqual("ID", fkfield);
                map.Add(key, result);
            }
            return result;
        }

        /// <summary>
        /// Left-joins a side table of the asset on matching ID and reuses it by table name.
        /// Historical joins are also bracketed by the main table and, when present, by the moment
        /// slice.
        /// </summary>
        public FromClause EnlistTable(string tablename)
        {
            FromClause result = LookupSelectTable(tablename);
            if (result == null)
            {
                JoinClause defn = MainTable.LeftJoin(tablename, Generate.Alias(tablename));
                defn.OnFieldsEqual("ID", "ID");
                if (IsHistorical)
                {
                    AssetType.BracketByMainTable(defn, MainTable);
                    if (MomentSlice != null)
                    {
                        AssetType.BracketByMomentSlice(defn, MomentSlice);
                    }
                }
                result = defn;
                SaveSelectTable(result);
            }
            return result;
        }

        private FromClause LookupSelectTable(string tablename)
        {
            return _tables.FirstOrDefault(selecttable => selecttable.TableName == tablename);
        }

        /// <summary>
        /// Registers this join in the shared Map under the table's key, so LookupByTable can find
        /// the owning AssetJoin from just the FromClause.
        /// </summary>
        private void SaveSelectTable(FromClause selecttable)
        {
            _tables.Add(selecttable);
            Map.Add(MakeKey(selecttable), this);
        }

        /// <summary>
        /// The key pairs the clause with typeof(AssetJoin) so it does not collide with other
        /// entries keyed by the same FromClause.
        /// </summary>
        internal static object MakeKey(FromClause selecttable)
        {
            return new Pair(selecttable, typeof(AssetJoin));
        }

        public static AssetJoin LookupByTable(FromClause table, IDictionary map)
        {
            return (AssetJoin)map[MakeKey(table)];
        }

        /// <summary>
        ///  Create a SelectColumn for the field, mapped to Pair(Select, field) -- appends the instance field name to an 
        ///  alias that contains the table information. Multiple instances of the same field are coalesced.
        /// </summary>
        public SelectColumn EnlistColumn(FromClause.Field field)
        {
            return EnlistColumn(field, field.From.Alias + "_" + field.ColumnName);
        }

        /// <summary>
        /// Keyed by Pair(statement, expr), so selecting the same expression twice in one statement
        /// returns the first SelectColumn. The token only seeds the alias generator.
        /// </summary>
        public SelectColumn EnlistColumn(Expression expr, string token)
        {
            object key = new Pair(SelectStatement, expr);
            SelectColumn result = (SelectColumn)Map[key];
            if (result == null)
            {
                result = SelectStatement.Select(expr, Generate.Alias(token));
                Map.Add(key, result);
            }
            return result;
        }

        /// <summary>
        /// Reuse existing AssetJoin object to the provided the FromClause.Field object.
        /// </summary>
        public AssetJoin JoinTo(FromClause.Field fkfield, AssetType relatedassettype, Expression momentslice)
        {
            // The search covers only this join's own children; siblings and the Map are not
            // consulted here, though the constructor's EnlistRelatedTable may still reuse a mapped
            // table.
            AssetJoin join = LookupJoinedAsset(MakeJoinKey(fkfield, relatedassettype, momentslice));
            if (join == null)
            {
                join = new AssetJoin(relatedassettype, SelectStatement, fkfield, Builder, momentslice, GetIdentity);
                SaveJoinedAsset(join);
            }
            return join;
        }

        /// <summary>
        /// ReUse existing AssetJoin object with provided joinkey
        /// </summary>
        public AssetJoin JoinTo(FromClause from, Expression fkey, object joinkey, AssetType relatedassettype, Expression momentslice)
        {
            AssetJoin join = LookupJoinedAsset(joinkey);
            if (join == null)
            {
                join = new AssetJoin(relatedassettype, SelectStatement, from, fkey, joinkey, Builder, momentslice, GetIdentity);
                SaveJoinedAsset(join);
            }
            return join;
        }

        /// <summary>
        /// Reuse existing AssetJoin object with provided fkcolumnname.
        /// </summary>
        public AssetJoin JoinFrom(string fkcolumnname, AssetType relatedassettype, Expression momentslice)
        {
            AssetJoin join = LookupJoinedAsset(fkcolumnname);
            if (join == null)
            {
                join = new AssetJoin(relatedassettype, SelectStatement, MainTable, fkcolumnname, Builder, momentslice, GetIdentity);
                SaveJoinedAsset(join);
            }
            return join;
        }

        /// <summary>
        /// Joins AssetAuditWithPrior on ID, AssetType and this join's begin audit. It then builds a
        /// child join of the same asset type sliced at PriorAuditID. BeginAudits and EndAudits are
        /// preset from the prior row, so the child's AuditBegin and AuditEnd read that row instead
        /// of enlisting moment tables.
        /// </summary>
        public AssetJoin JoinPrior()
        {
            if (_joinprior == null)
            {
                Expression audit = AuditBegin;
                JoinClause diff = MainTable.LeftJoin("AssetAuditWithPrior", Generate.Alias("AAV"));
                diff.OnFieldsEqual("ID", "ID");
                diff.OnFieldsEqual("AssetType", "AssetType");
                diff.OnFieldEqual("AuditID", audit);
                _joinprior = new AssetJoin(AssetType, SelectStatement, diff["ID"], Builder, diff["PriorAuditID"], GetIdentity)
                {
                    BeginAudits = diff["PriorAuditID"],
                    EndAudits = diff["AuditID"]
                };
                SaveJoinedAsset(_joinprior);
            }
            return _joinprior;
        }

        /// <summary>
        /// Every constructor saves exactly one table before returning, so index 0 always exists
        /// once construction finishes.
        /// </summary>
        public FromClause MainTable
        {
            get
            {
                return _tables[0];
            }
        }

        //Lookup Joind Asset by the given joinkey from _joins 
        //Returns Asset Join if exist old assetnd join else returns null
        private AssetJoin LookupJoinedAsset(object joinkey)
        {
            // Static Equals handles null keys, so root joins with a null _joinkey match only a
            // null lookup key.
            return _joins.FirstOrDefault(join => Equals(join._joinkey, joinkey));
        }

        public void SaveJoinedAsset(AssetJoin join)
        {
            _joins.Add(join);
        }

        /// <summary>
        /// Used by DaddySelectBuilder when it re-parents joins while replacing the selection main
        /// join.
        /// </summary>
        public void ForgetJoinedAsset(AssetJoin join)
        {
            _joins.Remove(join);
        }

        /// <summary>
        /// This call promots MainTable JoinClause to InnerJoin
        /// </summary>
        public void PromoteToInner()
        {
            // A MainTable that is a plain FROM source rather than a JoinClause is left unchanged.
            if (MainTable is JoinClause clause)
            {
                clause.PromoteToInner();
            }
        }

        public void PromoteToInner(FromClause upto)
        {
            if (MainTable is JoinClause clause)
            {
                clause.PromoteToInner(upto);
            }
        }

        /// <summary>
        /// Does nothing when the map has no attribute for this context type and asset type pair.
        /// </summary>
        public void ApplyContext(ContextMap map, bool polarity, IAssetType contexttype, object value)
        {
            AttributeDefinition context = (AttributeDefinition)map[contexttype, AssetType];
            if (context != null)
            {
                context.SetCondition(polarity, value, SelectStatement, this);
            }
        }

        public void ExcludeDeletedOnSelf()
        {
            if (AssetType.StateAttribute != null)
            {
                AssetType.ExcludeDeleted(this);
            }
        }

        /// <summary>
        /// Depth-first over the whole subtree: each child excludes deleted rows on itself and then
        /// recurses into its own children.
        /// </summary>
        public void ExcludeDeletedOnDescendants()
        {
            foreach (AssetJoin join in _joins)
            {
                join.ExcludeDeletedOnSelf();
                join.ExcludeDeletedOnDescendants();
            }
        }

        /// <summary>
        /// Without a slice, falls back to the main table's AuditEnd, or int.MaxValue - 1
        /// (2147483646) when that is null.
        /// </summary>
        public Expression JoinMomentSlice
        {
            get
            {
                if (MomentSlice != null)
                {
                    return MomentSlice;
                }
                return Expression.IfNull(MainTable["AuditEnd"], int.MaxValue - 1);
            }
        }

        //Get Join Clause bassed on AuditBegin value and the JoinStatment
        public JoinClause EnlistBeginAudit()
        {
            // Inner join, so rows without a matching begin audit are dropped. Reading AuditBegin
            // first may enlist MomentTable before this Audit join is created.
            if (_beginaudit == null)
            {
                Expression audit = AuditBegin;
                _beginaudit = MainTable.InnerJoin("Audit", Generate.Alias("Audit"));
                _beginaudit.OnFieldEqual("ID", audit);
            }
            return _beginaudit;
        }

        //Get Join Clause bassed on AuditEnd value and the JoinStatment
        public JoinClause EnlistEndAudit()
        {
            // Left join, so current rows keep their columns. When AuditEnd is null
            // (non-historical), the ON clause is false and the joined audit columns come back null
            // instead of removing rows.
            if (_endaudit == null)
            {
                Expression audit = AuditEnd;
                _endaudit = MainTable.LeftJoin("Audit", Generate.Alias("Audit"));
                if (audit != null)
                {
                    _endaudit.OnFieldEqual("ID", audit);
                }
                else
                {
                    _endaudit.On(Predicate.False());
                }
            }
            return _endaudit;
        }

        public JoinClause EnlistCreationAudit()
        {
            return _creationaudit ?? (_creationaudit = EnlistCreationAudit(MainTable, Map, Generate, AssetType));
        }

        /// <summary>
        /// Keyed by Pair(table, "CreationAudit") in the shared map, so all AssetJoins over the same
        /// table share one creation audit join. The instance method additionally caches it in
        /// _creationaudit.
        /// </summary>
        public static JoinClause EnlistCreationAudit(FromClause table, IDictionary map, AliasGenerator generate, AssetType type)
        {
            object key = new Pair(table, "CreationAudit");
            JoinClause creationaudit = (JoinClause)map[key];
            if (creationaudit == null)
            {
                FromClause.Field moment = EnlistCreationMoment(table, map, generate, type);
                creationaudit = table.InnerJoin("Audit", generate.Alias("Creation_Audit"));
                creationaudit.OnFieldEqual("ID", moment);
                map.Add(key, creationaudit);
            }
            return creationaudit;
        }

        public Expression CreationMoment
        {
            get
            {
                return EnlistCreationMoment(MainTable, Map, Generate, AssetType);
            }
        }

        //Links to CreationAssetAudit using the <Token>_Creation alias
        private static FromClause.Field EnlistCreationMoment(FromClause table, IDictionary map, AliasGenerator generate, AssetType type)
        {
            object key = new Pair(table, "CreationMoment");
            JoinClause creationmoment = (JoinClause)map[key];
            if (creationmoment == null)
            {
                creationmoment = table.InnerJoin("CreationAssetAudit", generate.Alias(type.Token + "_Creation"));
                creationmoment.OnFieldsEqual("ID", "ID");
                QualifyAssetType(creationmoment, type);
                map.Add(key, creationmoment);
            }
            return creationmoment["AuditID"];
        }

        public Expression AuditBegin
        {
            get
            {
                if (BeginAudits == null)
                {
                    BeginAudits = MomentTable["AuditID"];
                }
                return BeginAudits;
            }
        }

        public Expression AuditEnd
        {
            get
            {
                // Non-historical joins have no end audit and return null. Historical ones evaluate
                // the provider once and cache the result.
                return IsHistorical 
                    ? EndAudits ?? (EndAudits = EndAuditsValueProvider())
                    : null;
            }
        }

        //Link to AssetAuditWithnext and AssetAuditWithnext_Now using momet alias
        public FromClause MomentTable
        {
            get
            {
                // Historical joins use AssetAuditWithNext and keep the row whose range holds the
                // slice: AuditID <= slice and (NextAuditID is null or slice < NextAuditID). For
                // example, rows (5, next 9) and (9, next null) with slice 7 keep only the first
                // row. Non-historical joins use AssetAuditWithNext_Now without those bounds.
                bool hasauditend = IsHistorical;
                string table = hasauditend ? "AssetAuditWithNext" : "AssetAuditWithNext_Now";
                FromClause result = LookupSelectTable(table);
                if (result == null)
                {
                    JoinClause defn = MainTable.InnerJoin(table, Generate.Alias(AssetType.Token + "_Moment"));
                    defn.OnFieldsEqual("ID", "ID");
                    QualifyAssetType(defn, AssetType);
                    if (hasauditend)
                    {
                        defn.On(Predicate.LessOrEqual(defn["AuditID"], MomentSlice));
                        defn.On(Predicate.Or(Predicate.IsNull(defn["NextAuditID"]), Predicate.LessThan(MomentSlice, defn["NextAuditID"])));
                    }
                    result = defn;
                    // Saving through SaveSelectTable lets LookupSelectTable find the moment table
                    // by name on later reads, and registers it in Map.
                    SaveSelectTable(result);
                }
                return result;
            }
        }

        public Expression AssetIdentity
        {
            get
            {
                return GetIdentity.Invoke();
            }
        }

        public Expression Identity
        {
            get
            {
                return MainTable["ID"];
            }
        }

        public bool AlreadySecure
        {
            get;
            set;
        }

        public bool IsProjection
        {
            get
            {
                return _isProjection;
            }
        }

        /// <summary>
        /// When type.HasTypes, the joined row's AssetType column must equal the parent table's.
        /// Otherwise it must equal the type's single TokenExpression.
        /// </summary>
        private static void QualifyAssetType(JoinClause moments, AssetType type)
        {
            if (type.HasTypes)
            {
                moments.OnFieldsEqual("AssetType", "AssetType");
            }
            else
            {
                moments.OnFieldEqual("AssetType", type.TokenExpression);
            }
        }

        public void SetInnerPromotionStatus(bool nominationStatus)
        {
            if (nominationStatus)
            {
                NominateForInnerPromotion();
            }
            else
            {
                VetoInnerPromotion();
            }
        }

        private void NominateForInnerPromotion()
        {
            // Keeps an existing false, so a veto cast before or after any nomination stands.
            _nominationState = _nominationState ?? true;
        }

        private void VetoInnerPromotion()
        {
            _nominationState = false;
        }

        /// <summary>
        /// Promotes only when nominated and never vetoed, but always recurses, so children apply
        /// their own states regardless of this join's.
        /// </summary>
        public void ReceiveInnerPromotion()
        {
            if (_nominationState ?? false)
            {
                PromoteToInner();
            }

            foreach (var childJoin in _joins)
            {
                childJoin.ReceiveInnerPromotion();
            }
        }
    }
}
