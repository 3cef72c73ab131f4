/*
 * Models a table source in a relational statement together with the chain of joins hanging off it.
 * Each FromClause belongs to a parent statement. Its indexer creates and caches Field objects, and
 * its join methods append JoinClause children that point back to it as their left side. On sends
 * conditions to the parent's WHERE clause, while a JoinClause keeps them in its own ON clause.
 * Root, left side and join type are virtual, so a root clause and its joins answer differently.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Relational
{
    public class FromClause
    {
        /// <summary>
        /// Conditions added through On on a root clause go to this statement's WHERE clause.
        /// </summary>
        private readonly IStatementWithWhereClause _parentstatement;

        public readonly Source Source;
        public readonly string Alias;
        /// <summary>
        /// Cache behind the indexer, so each column name maps to one Field per clause.
        /// </summary>
        private readonly IList<Field> _fields;

        public readonly JoinClauseCollection Joins;
        /// <summary>
        /// Set when an inner join is made from this clause, or when a join hanging off it is
        /// promoted to inner.
        /// </summary>
        private bool _hasinnerjoins;

        public Locking Locking;

        internal FromClause(IStatementWithWhereClause parentstatement, Source source, string alias)
        {
            _parentstatement = parentstatement;
            Source = source;
            Alias = alias;

            _fields = new List<Field>();
            Joins = new JoinClauseCollection();
        }
        
        public string TableName
        {
            get
            {
                // Only plain tables have a name; temp tables, vectors and other sources throw
                // here.
                if(Source.SourceType == SourceType.Table)
                    return ((Table) Source).TableName;

                throw new NotSupportedException("Source is not a Table: " + Source.SourceType);
            }
        }

        /// <summary>
        /// A root clause is its own root, has no left side and counts as inner; JoinClause
        /// overrides all three.
        /// </summary>
        public virtual FromClause Root { get { return this; } }

        public virtual FromClause LeftSide { get { return null; } }

        public virtual JoinType JoinType { get { return JoinType._inner; } }

        /// <summary>
        /// Returns the cached Field for the column, creating it on first use, so asking twice for
        /// "Name" yields the same instance.
        /// </summary>
        public Field this[string columnname]
        {
            get
            {
                Field field = LookupField(columnname);

                if(field == null)
                {
                    field = new Field(this, columnname);
                    SaveField(field);
                }

                return field;
            }
        }

        private Field LookupField(string columnname)
        {
            foreach(Field field in _fields)
            {
                if(field.ColumnName == columnname)
                    return field;
            }

            return null;
        }

        private void SaveField(Field field)
        {
            _fields.Add(field);
        }

        internal void SetHasInnerTrue()
        {
            _hasinnerjoins = true;
        }

        public bool HasInnerJoins { get { return _hasinnerjoins; } }

        /// <summary>
        /// Name-only overloads use the table name as the alias too; every overload ends in the
        /// private Join.
        /// </summary>
        public JoinClause InnerJoin(string tablename)
        {
            return InnerJoin(tablename, tablename);
        }

        public JoinClause InnerJoin(string tablename, string alias)
        {
            return InnerJoin(new Table(tablename), alias);
        }

        public JoinClause InnerJoin(Source source, string alias)
        {
            return Join(JoinType._inner, source, alias);
        }

        public JoinClause InnerMergeJoin(string tablename)
        {
            return InnerMergeJoin(tablename, tablename);
        }

        public JoinClause InnerMergeJoin(string tablename, string alias)
        {
            return InnerMergeJoin(new Table(tablename), alias);
        }

        public JoinClause InnerMergeJoin(Source source, string alias)
        {
            return Join(JoinType.InnerMergeJoin, source, alias);
        }

        public JoinClause LeftJoin(string tablename)
        {
            return LeftJoin(tablename, tablename);
        }

        public JoinClause LeftJoin(string tablename, string alias)
        {
            return LeftJoin(new Table(tablename), alias);
        }

        public JoinClause LeftJoin(Source source, string alias)
        {
            return Join(JoinType._left, source, alias);
        }

        public JoinClause Join(string tablename)
        {
            return Join(tablename, tablename);
        }

        public JoinClause Join(string tablename, string alias)
        {
            return Join(new Table(tablename), alias);
        }

        public JoinClause Join(Source source, string alias)
        {
            return Join(JoinType._default, source, alias);
        }

        private JoinClause Join(JoinType jointype, Source source, string alias)
        {
            // The new join takes this clause as its left side and shares this clause's parent
            // statement.
            var join = new JoinClause(_parentstatement, this, jointype, source, alias);
            Joins.Add(join);

            // Tests the inner flag bit, so any join type carrying that bit marks this clause.
            if(jointype.IsInner())
                SetHasInnerTrue();

            return join;
        }

        /// <summary>
        /// Puts a default-type join at the front of Joins instead of the end, and does not set
        /// HasInnerJoins.
        /// </summary>
        public virtual JoinClause PreJoin(string tablename, string alias)
        {
            var join = new JoinClause(_parentstatement, this, JoinType._default, new Table(tablename), alias);

            Joins.Insert(0, join);

            return join;
        }

        public JoinClause OuterApply(Source source, string alias)
        {
            return Join(JoinType.OuterApply, source, alias);
        }

        /// <summary>
        /// Requires a source implementing IKeyedSource and returns the indexer's Field for its key
        /// column; other sources throw InvalidOperationException.
        /// </summary>
        public Field Key
        {
            get
            {
                var key = Source as IKeyedSource;
                if(key == null)
                    throw new InvalidOperationException("Source '" + Source.GetType().Name + "' does not expose a key column.");

                return this[key.KeyColumn];
            }
        }

        /// <summary>
        /// Does nothing on a root clause; only JoinClause changes its type.
        /// </summary>
        public virtual void PromoteToInner()
        {
        }

        /// <summary>
        /// Walks left from this clause, promoting each clause until it reaches upto, which is not
        /// promoted, or runs past the root. For A joined to B joined to C, C.PromoteToInner(A)
        /// promotes C and B.
        /// </summary>
        public void PromoteToInner(FromClause upto)
        {
            for(FromClause clist = this; clist != null && clist != upto; clist = clist.LeftSide)
            {
                clist.PromoteToInner();
            }
        }

        public void OnFieldEqual(string columnname, Expression expr)
        {
            On(Predicate.Equal(this[columnname], expr));
        }

        public void OnFieldIn(string columnname, IEnumerable<Expression> exprs)
        {
            // Builds an OR with one equality per expression, all against the same cached Field.
            On(Predicate.Or(exprs.Select(e => Predicate.Equal(this[columnname], e))));
        }

        public void OnFieldIsNull(string columnname)
        {
            On(Predicate.IsNull(this[columnname]));
        }

        public virtual void On(Predicate pred)
        {
            _parentstatement.Where(pred);
        }

        public override string ToString()
        {
            return "[" + Alias + "]";
        }

        /// <summary>
        /// A column reference bound to one FromClause; same-named columns from different clauses
        /// are not equal.
        /// </summary>
        public class Field : Expression
        {
            public readonly FromClause From;
            public readonly string ColumnName;

            internal Field(FromClause from, string columnname) : base(ExpressionType.SelectField)
            {
                From = from;
                ColumnName = columnname;
            }

            public override bool Equals(object obj)
            {
                var to = obj as Field;

                return to != null && Equals(to.From, From) && Equals(to.ColumnName, ColumnName);
            }

            public override int GetHashCode()
            {
                return HashCode.Hash(From, ColumnName);
            }

            public override string ToString()
            {
                // Prints the clause and then the column, for example "[t].[Name]" for alias "t".
                return From + ".[" + ColumnName + "]";
            }
        }

        /// <summary>
        /// The locking setters return the clause so they can be chained onto a join call.
        /// </summary>
        public FromClause SkipLocks()
        {
            Locking = Locking.Skip;
            return this;
        }
        
        public FromClause TableLock()
        {
            Locking = Locking.Table;
            return this;
        }
    }
}
