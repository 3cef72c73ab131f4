/*
 * Collects key columns into a table variable of a fixed user-defined table type. The constructor
 * registers the variable, and an insert filled from the given select, in the batch. Enlisting
 * gives each new alias the next free key slot (k1 to k4) or non-key slot (n1 to n4) and adds that
 * column to the insert. A repeated alias reuses its slot.
 */
using System;
using System.Data;
using ElviRa.Relational;
using DbType = System.Data.DbType;

namespace ElviRa.Meta
{
    internal class UdttKeySet : KeySet
    {
        private const string UDTT = "dbo.__keyset_r_4_4";
        
        private const string RownumCol = "rownum";

        /// <summary>
        /// There are four slots of each kind, so a fifth distinct alias of one kind indexes past
        /// the array and throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] KeyCols = { "k1", "k2", "k3", "k4" };
        private static readonly string[] NonkeyCols = { "n1", "n2", "n3", "n4" };

        private readonly UserDefinedTableVariable _keyset;
        private readonly InsertStatement _insert;
        private int _keyCount, _nonkeyCount;
        private readonly System.Collections.Generic.IDictionary<string, string> _enlistedAliases =
            new System.Collections.Generic.Dictionary<string, string>();

        public UdttKeySet(SelectStatement select, Batch batch, AliasGenerator generate)
        {
            _keyset = new UserDefinedTableVariable(generate.Alias("KeySet"), UDTT);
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
            return new TableColumn(RownumCol, DbType.Int32, true);
        }

        public override string EnlistKey(SelectColumn keycol)
        {
            return Enlist(keycol.Expression, keycol.Alias, true);
        }

        public override string EnlistKey(FromClause.Field field)
        {
            // The alias joins the from alias and column name, for example "t1" and "ID" give
            // "t1_ID". Such fields always take non-key slots.
            string alias = field.From.Alias + "_" + field.ColumnName;
            return Enlist(field, alias, false);
        }

        private string Enlist(Expression expr, string alias, bool pk)
        {
            string col;
            // Aliases are shared across both kinds, so an alias enlisted first as a key and later
            // as a field returns the key slot.
            if (!_enlistedAliases.TryGetValue(alias, out col))
            {
                if (pk)
                    col = KeyCols[_keyCount++];
                else
                    col = NonkeyCols[_nonkeyCount++];
                _insert.Insert(col, expr);
                _enlistedAliases.Add(alias, col);
            }

            return col;
        }

        public override string Key
        {
            // Key is always k1, the slot taken by the first key enlisted after construction or
            // Reset.
            get { return KeyCols[0]; }
        }

        public override void Reset()
        {
            // Clearing the counters, insert columns and alias map together lets slots be assigned
            // again from k1 and n1.
            _keyCount = _nonkeyCount = 0;
            _insert.InsertColumns.Clear();
            _enlistedAliases.Clear();
        }
    }
}
