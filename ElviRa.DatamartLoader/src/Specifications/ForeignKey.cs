/*
 * Builds foreign key descriptions fluently. ForeignKeyBuilder records the source table and one
 * column, then To makes a single-column key. Its Columns method passes on to
 * ComplexForeignKeyBuilder, which makes multi-column keys whose referenced columns can default to
 * the same names. ForeignKeySpecification holds the result and derives a constraint name from the
 * table and its columns.
 */
namespace ElviRa.Morpheus.Specifications
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Utility;

    public class ForeignKeyBuilder
    {
        private string _tableName, _columnName;

        /// <summary>
        /// With this constructor, the table stays null until From(tableName, columnName) is called.
        /// </summary>
        public ForeignKeyBuilder()
        {
        }

        public ForeignKeyBuilder(string tableName)
        {
            _tableName = tableName;
        }

        public ForeignKeyBuilder From(string columnName)
        {
            _columnName = columnName;
            return this;
        }

        public ForeignKeyBuilder From(string tableName, string columnName)
        {
            _tableName = tableName;
            _columnName = columnName;
            return this;
        }

        /// <summary>
        /// Call From before To; otherwise the key carries a null column name.
        /// </summary>
        public ForeignKeySpecification To(string referencedTableName, string referencedColumnName)
        {
            return new ForeignKeySpecification(_tableName, new[]
                                                               {
                                                                   _columnName
                                                               }, referencedTableName, new[]
                                                                                           {
                                                                                               referencedColumnName
                                                                                           });
        }

        /// <summary>
        /// Any column set earlier through From is ignored here; only the table name is carried
        /// over.
        /// </summary>
        public ComplexForeignKeyBuilder Columns(params string[] columnNames)
        {
            return new ComplexForeignKeyBuilder(_tableName, columnNames);
        }
    }

    public class ComplexForeignKeyBuilder
    {
        private readonly string _tableName;
        private readonly string[] _columnNames;

        public ComplexForeignKeyBuilder(string tableName, string[] columnNames)
        {
            _tableName = tableName;
            _columnNames = columnNames;
        }

        /// <summary>
        /// The referenced table must use the same column names, since the source columns are reused
        /// as referenced columns.
        /// </summary>
        public ForeignKeySpecification References(string referencedTableName)
        {
            return new ForeignKeySpecification(_tableName, _columnNames, referencedTableName, _columnNames);
        }

        public ForeignKeySpecification References(string referencedTableName, params string[] referencedColumnNames)
        {
            // Referenced columns pair up by position with the source columns; their counts are not
            // checked here.
            return new ForeignKeySpecification(_tableName, _columnNames, referencedTableName, referencedColumnNames);
        }
    }

    public class ForeignKeySpecification
    {
        public ForeignKeySpecification(string tableFullName, IEnumerable<string> columnNames, string referenceTableFullName, IEnumerable<string> referenceColumnNames)
        {
            TableFullName = tableFullName;
            ColumnNames = columnNames;
            ReferenceTableFullName = referenceTableFullName;
            ReferenceColumnNames = referenceColumnNames;
        }

        public string TableFullName { get; private set; }

        public IEnumerable<string> ColumnNames { get; private set; }

        public string ReferenceTableFullName { get; private set; }

        public IEnumerable<string> ReferenceColumnNames { get; private set; }

        public string Name
        {
            get
            {
                // Only the source table and columns form the name; the referenced table does not
                // appear in it.
                string name = "FK_" + TableFullName + "_" + ColumnNames.Join("_");
                return Clean(name);
            }
        }

        private string Clean(string dirtyName)
        {
            // \W matches any non-word character, so dots, brackets and spaces become underscores;
            // for example, FK_Dim.Asset_OwnerKey becomes FK_Dim_Asset_OwnerKey.
            var cleaner = new Regex(@"\W", RegexOptions.Compiled);
            return cleaner.Replace(dirtyName, "_");
        }
    }
}
