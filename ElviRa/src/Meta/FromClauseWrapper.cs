using System;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.Meta
{
    /// <summary>
    /// Wraps a from clause into a pair that holds the table itself and the name of the
    /// column that should be considered the key for that table.
    /// </summary>
    public class FromClauseWrapper
    {
        /// <summary>
        /// Wraps a from clause into a pair that holds the table itself and the name of the column that should be considered the key for that table. The key is assumed to be ID.
        /// </summary>
        /// <param name="table">The from clause (i.e. table) to wrap.</param>
        internal FromClauseWrapper(FromClause table)
            : this(table, "ID")
        {
        }

        /// <summary>
        /// Wraps a from clause into a pair that holds the table itself and the name of the column that should be considered the key for that table.
        /// </summary>
        /// <param name="table">The from clause (i.e. table) to wrap.</param>
        /// <param name="keyName">The key column that will be referenced from this table.</param>
        public FromClauseWrapper(FromClause table, string keyName)
        {
            Table = table;
            KeyName = keyName;
            // Audit tables, whose names start with AssetAudit, are taken not to support
            // bracketing; for other tables the three-argument constructor lets the caller decide.
            SupportsBracketing = !table.TableName.StartsWithOrdinal("AssetAudit");
        }
        /// <summary>
        /// Wraps a from clause into a pair that holds the table itself and the name of the column that should be considered the key for that table.
        /// </summary>
        /// <param name="table">The from clause (i.e. table) to wrap.</param>
        /// <param name="keyName">The key column that will be referenced from this table.</param>
        /// <param name="supportsBracketing">Indicates if the current table supports moments or not.</param>
        public FromClauseWrapper(FromClause table, string keyName, bool supportsBracketing)
        {
            Table = table;
            KeyName = keyName;
            SupportsBracketing = supportsBracketing;
        }
        
        public override string ToString()
        {
            // A null Table still prints as "->" followed by the key name, without throwing.
            return Table?.ToString() + "->" + KeyName;
        }

        private readonly FromClause Table;
        private readonly string KeyName;
        public readonly bool SupportsBracketing;

        /// <summary>
        /// Proxies the indexer in the table. <para>
        /// <font color="red"><strong>WARNING:</strong> Do NOT use this. It's easy to get confused about whether this is your wrapped table or the actual table it wraps! It's the inner one!</font></para>
        /// </summary>
        [Obsolete(@"You might not have the table you THINK you have here. Use "".Unwrapped[]"" instead if you REALLY know what you're doing.", true)]
        public FromClause.Field this[string columnname] => Table[columnname];

        /// <summary>
        /// Key always reads the wrapped inner table, never the wrapper.
        /// </summary>
        public FromClause.Field Key => Table[KeyName];

        /// <summary>
        /// <strong>Dangerous!</strong> Gives you the table it wraps. Use when you don't know about keys.
        /// </summary>
        public FromClause Unwrapped => Table;

        /// <summary>
        /// Wraps a (key-containing) table. If the table has a keyed source, it is wrapped with the keyed source key name, otherwise, ID is used.
        /// </summary>
        /// <param name="table">The table to wrap.</param>
        /// <returns>A wrapped table</returns>
        public static implicit operator FromClauseWrapper(FromClause table)
        {
            // A table whose source implements IKeyedSource is keyed by that source's key column;
            // any other table is keyed by ID.
            var keyed = table.Source as IKeyedSource;
            if (keyed != null)
                return new FromClauseWrapper(table, keyed.KeyColumn);
            else
                return new FromClauseWrapper(table);
        }

        /// <summary>
        /// <strong>Dangerous!</strong> Given a wrapped table, extracts its actual table (not including the key). Use only if you REALLY know what you're doing!
        /// </summary>
        /// <param name="wrapper">The wrapper whose table to extract.</param>
        /// <returns>A FromClause.</returns>
        [Obsolete(@"You might not have the table you THINK you have here. Use "".Unwrapped"" instead if you REALLY know what you're doing.", true)]
        public static implicit operator FromClause(FromClauseWrapper wrapper)
        {
            return wrapper.Table;
        }

        public void PromoteToInner(FromClauseWrapper table) => Table.PromoteToInner(table.Table);

        public void PromoteToInner(FromClause table) => Table.PromoteToInner(table);

        /// <summary>
        /// Don't do this.
        /// </summary>
        /// <returns>An ALWAYS EXCEPTIONAL result!</returns>
        public override int GetHashCode()
        {
            // Throwing here stops a wrapper being used as a hash key; map lookups use the
            // unwrapped table instead.
            throw new NotSupportedException("Don't use me as a dictionary key. Use \".Unwrapped\" if you REALLY know what you're doing.");
        }
    }
}
