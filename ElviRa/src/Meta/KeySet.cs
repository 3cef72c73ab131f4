/*
 * Key set tables that hold the keys picked by a selection statement for a later projection. Create
 * chooses the implementation from MetaConfiguration.KeySetStyle and falls back to a temp table
 * when no case matches. The inline-defined variant registers its table with the batch and adds an
 * insert-from-select at construction. Afterwards, each EnlistKey call adds an Int32 column and its
 * source expression once per alias.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Relational;

namespace ElviRa.Meta
{
    internal abstract class KeySet
    {
        public abstract Source Table { get;  }
        public abstract string Key { get;  }
        public abstract TableColumn CreateRowNumber();
        public abstract string EnlistKey(SelectColumn keycol);
        public abstract string EnlistKey(FromClause.Field field);
        public abstract void Reset();

        public static KeySet Create(SelectStatement select, Relational.Batch batch, AliasGenerator generate)
        {
            switch (MetaConfiguration.KeySetStyle)
            {
                case MetaConfiguration.KeySetStyles.TempTable:
                    return new TempTableKeySet(select, batch, generate);
                case MetaConfiguration.KeySetStyles.TableVariable:
                    return new TableVariableKeySet(select, batch, generate);
                case MetaConfiguration.KeySetStyles.Udtt:
                    return new UdttKeySet(select, batch, generate);
            }
            return new TempTableKeySet(select, batch, generate); 
        }
    }

    internal class InlineDefinedKeySet : KeySet
    {
        private readonly InlineDefinedTable _keyset;
        private readonly InsertStatement _insert;
        private readonly string _rownum;
        private readonly IList<EnlistedAlias> _enlistedAliases = new List<EnlistedAlias>();

        /// <summary>
        /// Adds the table and its insert statement to the batch at construction, so they sit at the
        /// batch position reached when the key set is created.
        /// </summary>
        protected InlineDefinedKeySet(SelectStatement select, Relational.Batch batch,
            AliasGenerator generate, InlineDefinedTable keysetTable)
        {
            _keyset = keysetTable;
            _rownum = generate.Alias("rownum");
            _insert = new InsertStatement(select, _keyset);
            batch.TempTables.Add(_keyset);
            batch.Statements.Add(_insert);    
        }

        public override Source Table
        {
            get { return _keyset; }
        }

        public override TableColumn CreateRowNumber()
        {
            // The row-number column is an identity column, so its values follow the insert order.
            return _keyset.DefineIdentityColumn(_rownum, false);
        }

        public override string EnlistKey(SelectColumn keycol)
        {
            return Enlist(keycol.Expression, keycol.Alias, true);
        }

        public override string EnlistKey(FromClause.Field field)
        {
            // Alias joins the table alias and the column name, e.g. alias A1 and column ID give
            // A1_ID, and the column is not part of the key.
            string alias = field.From.Alias + "_" + field.ColumnName;
            return Enlist(field, alias, false);
        }

        private string Enlist(Expression expr, string alias, bool pk)
        {
            // Deduplicated by alias: enlisting the same alias again returns it without adding a
            // second column or insert mapping.
            if (!_enlistedAliases.Select(enlisted => enlisted.Alias).Contains(alias))
            {
                // Every key set column is defined as Int32, whatever the source expression's type.
                _keyset.DefineColumn(alias, DbType.Int32, pk);
                _insert.Insert(alias, expr);
                _enlistedAliases.Add(new EnlistedAlias{Alias = alias, IsKey = pk});
            }
            return alias;
        }

        public override string Key
        {
            get
            {
                // Returns the first alias enlisted as a key. When none is, FirstOrDefault yields a
                // default struct and the result is null.
                return _enlistedAliases.FirstOrDefault(enlisted => enlisted.IsKey).Alias;
            }
        }

        /// <summary>
        /// Clears columns, primary key, insert mappings and remembered aliases, but the table and
        /// insert statement stay in the batch for re-enlisting.
        /// </summary>
        public override void Reset()
        {
            _keyset.Columns.Clear();
            _keyset.PrimaryKey.Clear();
            _insert.InsertColumns.Clear();
            _enlistedAliases.Clear();
        }

        private struct EnlistedAlias
        {
            public string Alias;
            public bool IsKey;
        }
    }

    internal class TempTableKeySet : InlineDefinedKeySet
    {
        public TempTableKeySet(SelectStatement select, Relational.Batch batch, AliasGenerator generate) 
            : base(select, batch, generate, new TempTable(generate.Alias("KeySet"))) 
        { }
    }

    internal class TableVariableKeySet : InlineDefinedKeySet
    {
        public TableVariableKeySet(SelectStatement select, Relational.Batch batch, AliasGenerator generate)
            : base(select, batch, generate, new TableVariable(generate.Alias("KeySet")))
        { }
    }
}
