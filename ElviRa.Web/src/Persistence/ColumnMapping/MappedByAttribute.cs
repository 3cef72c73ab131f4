/*
 * Marks a property whose value comes from the given IMappingDataSource type. UIMappingBuilder.Map
 * resolves that type directly, passing no column name or deferred flag.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class MappedByAttribute : MetaAttribute {
        private readonly Type _mappingDataSourceType;

        public MappedByAttribute(Type mappingDataSourceType) {
            _mappingDataSourceType = mappingDataSourceType;
        }

        public Type MappingDataSourceType {
            get { return _mappingDataSourceType; }
        }
    }
}
