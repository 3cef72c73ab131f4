/*
 * Marks a property to be filled from a named column. UIMappingBuilder.MapColumns reads ColumnName,
 * falling back to the property name when it is null, and passes IsDeferred on to the data source.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence.ColumnMapping {
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ColumnAttribute : MetaAttribute {
        private readonly string _columnName;

        public ColumnAttribute() : this(null) {}

        public ColumnAttribute(string columnName) {
            _columnName = columnName;
        }

        public string ColumnName {
            get { return _columnName; }
        }

        public bool IsDeferred { get; set; }
    }
}
