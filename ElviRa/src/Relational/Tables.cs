/*
 * Table-like sources and targets for the relational model: a named database table, temporary
 * tables and table variables whose columns are declared inline, and a table variable typed by a
 * named user-defined type. Inline tables keep columns in declaration order and list the
 * primary-key columns separately, in the same order.
 */
namespace ElviRa.Relational
{
    public class Table : Source, Target
    {
        public readonly string TableName;

        /// <summary>
        /// The constructor is internal, so outside this assembly tables come from the statement and
        /// clause helpers that take a table name.
        /// </summary>
        internal Table(string tablename)
        {
            TableName = tablename;
        }

        public SourceType SourceType { get { return SourceType.Table; } }
        public TargetType TargetType { get { return TargetType.Table; } }
    }

    /// <summary>
    /// Every subclass acts as both source and target of type TempTable, table variables included.
    /// </summary>
    public abstract class TempTableBase : Source, Target
    {
        public readonly string Name;
        public TempTableBase(string name) { Name = name; }

        public TargetType TargetType { get { return TargetType.TempTable; } }
        public SourceType SourceType { get { return SourceType.TempTable; } }
    }

    public abstract class InlineDefinedTable : TempTableBase
    {
        public readonly TableColumnCollection Columns;
        public readonly TableColumnCollection PrimaryKey;

        public InlineDefinedTable(string name) : base(name)
        {
            Columns = new TableColumnCollection();
            PrimaryKey = new TableColumnCollection();
        }

        public TableColumn DefineColumn(string name, System.Data.DbType dbtype)
        {
            return DefineColumn(name, dbtype, false, false);
        }

        /// <summary>
        /// Identity columns are always Int32.
        /// </summary>
        public TableColumn DefineIdentityColumn(string name, bool pk)
        {
            return DefineColumn(name, System.Data.DbType.Int32, true, pk);
        }

        public TableColumn DefineColumn(string name, System.Data.DbType dbtype, bool pk)
        {
            return DefineColumn(name, dbtype, false, pk);
        }

        /// <summary>
        /// Every column goes into Columns; a primary-key column is also added to PrimaryKey, so it
        /// appears in both lists.
        /// </summary>
        private TableColumn DefineColumn(string name, System.Data.DbType dbtype, bool identity, bool pk)
        {
            var col = new TableColumn(name, dbtype, identity);

            Columns.Add(col);

            if(pk)
                PrimaryKey.Add(col);

            return col;
        }
    }

    public class TempTable : InlineDefinedTable
    {
        public TempTable(string name) : base(name) { }
    }

    public class TableVariable : InlineDefinedTable
    {
        public TableVariable(string name) : base(name) { }
    }

    /// <summary>
    /// Carries only a type name and no column list.
    /// </summary>
    public class UserDefinedTableVariable : TempTableBase
    {
        public readonly string TypeName;

        public UserDefinedTableVariable(string name, string typeName)
            : base(name)
        {
            TypeName = typeName;
        }
    }

    public class TableColumn
    {
        public readonly string Name;
        public readonly System.Data.DbType DbType;
        public readonly bool Identity;
        public bool Ordinal;

        internal TableColumn(string name, System.Data.DbType dbtype, bool identity)
        {
            Name = name;

            DbType = dbtype;
            Identity = identity;
        }

        /// <summary>
        /// Marks the column and returns it, so the call can follow a Define call.
        /// </summary>
        public TableColumn SetOrdinal()
        {
            Ordinal = true;
            return this;
        }
    }
}
