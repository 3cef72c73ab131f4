/*
 * Connects properties of T to data sources on an IMapping<T>, each paired with a setter for its
 * property. MapColumns handles properties marked with ColumnAttribute: it finds the data source
 * type through the property type's ColumnMappingDataSourceAttribute, and resolves it with the
 * column name as the string argument and the deferred flag as the bool argument. Map handles
 * MappedByAttribute properties and resolves their named type with no extra arguments.
 */
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class UIMappingBuilder {
        private readonly IResolver _resolver;

        public UIMappingBuilder(IResolver resolver) {
            _resolver = resolver;
        }

        public void MapColumns<T>(IMapping<T> mapping) {
            var propertyInfos = typeof(T).GetSetters<ColumnAttribute>();
            foreach(var propertyInfo in propertyInfos) {
                var valueDataSourceType = propertyInfo.PropertyInfo.PropertyType;
                // The property type or one of its bases must carry this attribute. Otherwise
                // customAttribute is null and the next line throws.
                var customAttribute = valueDataSourceType.GetCustomAttribute<ColumnMappingDataSourceAttribute>(true);
                var type = customAttribute.ColumnMappingDataSourceType;
                // A property named Status with a bare [Column] maps to the column "Status".
                var mappingDatasource = _resolver.With(typeof(string), propertyInfo.Attribute.ColumnName ?? propertyInfo.PropertyInfo.Name)
                    .With(typeof(bool), propertyInfo.Attribute.IsDeferred)
                    .Resolve<IMappingDataSource>(type);

                mapping.Map(mappingDatasource, new PropertyAssigner<T>(propertyInfo.PropertyInfo).Set);
            }
        }

        public void Map<T>(IMapping<T> mapping) {
            var propertyInfos = typeof(T).GetSetters<MappedByAttribute>();
            foreach (var propertyInfo in propertyInfos) {
                var type = propertyInfo.Attribute.MappingDataSourceType;
                var mappingDatasource = _resolver.Resolve<IMappingDataSource>(type);
                mapping.Map(mappingDatasource, new PropertyAssigner<T>(propertyInfo.PropertyInfo).Set);
            }
        }
    }
}
