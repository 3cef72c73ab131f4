namespace ElviRa.Morpheus.Specifications
{
    using System.Data;
    using Sql;

    /// <summary>
    /// Declares a nullable column of a given SQL type, with no select or join of its own. Its value
    /// is expected from elsewhere or left null.
    /// </summary>
    public class EmptyFieldSpecification : FieldSpecification
    {
        private readonly NullableColumn _column;

        public EmptyFieldSpecification(DimensionSpecification dimension, string name, SqlDbType type, string description, string explanation)
            : base(dimension, name)
        {
            // The column is built once, with ColumnName read at construction, so GetColumn returns
            // the same instance each time.
            _column = new NullableColumn(ColumnName, type)
                          {
                              Description = description,
                              Explanation = explanation
                          };
        }

        /// <summary>
        /// This overload adds a size, for types such as varchar that need a length.
        /// </summary>
        public EmptyFieldSpecification(DimensionSpecification dimension, string name, SqlDbType type, int size, string description, string explanation)
            : base(dimension, name)
        {
            _column = new NullableColumn(ColumnName, type, size)
			{
                Description = description,
                Explanation = explanation
            };
        }

        public override Column GetColumn()
        {
            return _column;
        }
    }
}
