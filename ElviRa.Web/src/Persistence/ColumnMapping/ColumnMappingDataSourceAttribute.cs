/*
 * Placed on a property's value type to name the IMappingDataSource class that
 * UIMappingBuilder.MapColumns resolves for properties of that type. It is looked up with
 * inheritance.
 */
using System;

namespace ElviRa.Web.Persistence.ColumnMapping {
    [AttributeUsage(AttributeTargets.Class)]
    public class ColumnMappingDataSourceAttribute : System.Attribute {
        private readonly Type _columnMappingDataSourceType;

        public ColumnMappingDataSourceAttribute(Type columnMappingDataSourceType) {
            _columnMappingDataSourceType = columnMappingDataSourceType;
        }

        public Type ColumnMappingDataSourceType {
            get { return _columnMappingDataSourceType; }
        }
    }
}
