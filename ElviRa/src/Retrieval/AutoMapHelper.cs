/*
 * Caches, for each mapped type T, the reflection data needed to copy retrieved values into T's
 * properties. The static constructor runs once per closed type. It scans T for properties marked
 * with OidAttribute, AssetTypeTokenAttribute, AttributeDefinitionAttribute and RelationAttribute
 * and wraps each one in an assigner. The static methods then use these cached lists and
 * dictionaries to set or read values on instances. RelationPropertyAssigner fetches related
 * objects through an IMappingBuilder by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ElviRa.Utility.Extensions;

namespace ElviRa.Retrieval
{
    internal static class AutoMapHelper<T>
    {
        public static readonly string AssetTypeToken;
        public static readonly IList<PropertyAssigner<T>> OidProperties;
        public static readonly IList<AssetTypeAssigner> AssetTypeTokenProperties;
        public static readonly IDictionary<string, AttributePropertyAssigner> AttributeProperties;
        public static readonly IDictionary<string, RelationPropertyAssigner> RelationProperties;

        /// <summary>
        /// Because this runs in the static constructor, an exception here, such as a duplicate
        /// attribute name, surfaces as TypeInitializationException on the first use of
        /// AutoMapHelper&lt;T&gt;.
        /// </summary>
        static AutoMapHelper()
        {
            OidProperties = new List<PropertyAssigner<T>>();
            AssetTypeTokenProperties = new List<AssetTypeAssigner>();

            // The inherit flag lets a subclass take the AssetTypeAttribute of a base class. With
            // no attribute, the class name is the token, so a class Story without it maps to
            // Story.
            var assetType = typeof(T).GetCustomAttribute<AssetTypeAttribute>(true);
            AssetTypeToken = assetType != null ? assetType.AssetTypeToken : typeof(T).Name;

            typeof(T)
                .GetSetters<OidAttribute>()
                .ForEach(prop =>
                {
                    OidProperties.Add(new PropertyAssigner<T>(prop.PropertyInfo));
                });

            typeof(T)
                .GetSetters<AssetTypeTokenAttribute>()
                .ForEach(prop =>
                {
                    AssetTypeTokenProperties.Add(new AssetTypeAssigner(prop.PropertyInfo));
                });

            // One property can serve several attribute names: [AttributeDefinition("Name",
            // "Title")] on property Label yields entries Name and Title that both set Label, while
            // a bare [AttributeDefinition] yields Label. ToDictionary throws if two properties
            // claim the same name.
            AttributeProperties = typeof(T)
                .GetSetters<AttributeDefinitionAttribute>()
                .SelectMany(setter => (setter.Attribute.AttributeName.IsEmpty() ? new[] { setter.PropertyInfo.Name } : setter.Attribute.AttributeName)
                                    .Select(name => new AttributePropertyAssigner(name, setter.PropertyInfo)))
                .ToDictionary(assigner => assigner.AttributeName);
            // Unlike attribute definitions, a relation falls back to the property name only when
            // its name is null.
            RelationProperties = typeof(T)
                .GetSetters<RelationAttribute>()
                .Select(setter => new RelationPropertyAssigner(setter.Attribute.AttributeName ?? setter.PropertyInfo.Name,
                                                                setter.Attribute.RelatedType, setter.PropertyInfo, setter.Attribute.ConsiderDeleted))
                .ToDictionary(assigner => assigner.AttributeName);
        }

        /// <summary>
        /// Sets the oid on every property marked with OidAttribute; with none marked, nothing is
        /// set.
        /// </summary>
        public static void AssignOid(T t, Oid oid)
        {
            OidProperties.ForEach(p => p.Set(t, oid));
        }

        public static string GetOid(T t)
        {
            // Reads from the first Oid property only. First throws InvalidOperationException if T
            // has none.
            return OidProperties.First().Get(t);
        }

        public static string GetOid(T t, string attributeName)
        {
            // Looks the name up in AttributeProperties, so a name that no property declares throws
            // KeyNotFoundException.
            return AttributeProperties[attributeName].Get(t);
        }

        public static void AssignAssetType(T t, string assetTypeToken)
        {
            AssetTypeTokenProperties.ForEach(p => p.Set(t, assetTypeToken));
        }

        public class AttributePropertyAssigner : PropertyAssigner<T>
        {
            public string AttributeName { get; private set; }

            public AttributePropertyAssigner(string attributeName, PropertyInfo propertyInfo)
                : base(propertyInfo)
            {
                AttributeName = attributeName;
            }
        }

        /// <summary>
        /// Sets the asset type token through the delegate that SetterDelegate builds once at
        /// construction, instead of reflecting on each call.
        /// </summary>
        public class AssetTypeAssigner
        {
            protected readonly Action<T, object> _set;

            public AssetTypeAssigner(PropertyInfo propertyInfo)
            {
                _set = propertyInfo.SetterDelegate<T, object>();
            }

            public void Set(T t, string assetTypeToken)
            {
                _set(t, assetTypeToken);
            }
        }

        public class RelationPropertyAssigner
        {
            private readonly Action<T, object> _set;

            public string AttributeName { get; private set; }
            public string PropertyName { get; private set; }
            public Type RelatedType { get; private set; }
            public bool ConsiderDeleted { get; private set; }

            public RelationPropertyAssigner(string attributeName, Type relatedType, PropertyInfo propertyInfo, bool considerDeleted)
            {
                PropertyName = propertyInfo.FullName();
                RelatedType = relatedType;
                ConsiderDeleted = considerDeleted;
                _set = propertyInfo.SetterDelegate<T, object>();
                AttributeName = attributeName;
            }

            /// <summary>
            /// Replaces the property with related objects. When there is nothing to fetch it gets
            /// an empty array of RelatedType. Otherwise it gets the result of
            /// For&lt;RelatedType&gt;(), then ConsiderDeleted() when that is set, then Where("ID",
            /// value) and Retrieve() on the mapping builder. Each step is looked up by name on the
            /// runtime type, so a missing or overloaded method fails at this call and not at
            /// compile time.
            /// </summary>
            public void Set(T t, object value, IMappingBuilder mappingBuilder)
            {
                if (NothingToRetrieve(value))
                {
                    _set(t, Array.CreateInstance(RelatedType, 0));
                    return;
                }
                var mapper = mappingBuilder.GetType().GetMethod("For", Type.EmptyTypes).MakeGenericMethod(RelatedType).Invoke(mappingBuilder, new object[] { });
                if (ConsiderDeleted)
                {
                    var considerDeletedInfo = mapper.GetType().GetMethod("ConsiderDeleted");
                    mapper = considerDeletedInfo.Invoke(mapper, null);
                }
                var whereInfo = mapper.GetType().GetMethod("Where", new Type[] { typeof(string), typeof(object) });
                mapper = whereInfo.Invoke(mapper, new object[] { "ID", value });
                var retrieveInfo = mapper.GetType().GetMethod("Retrieve", Type.EmptyTypes);
                var result = retrieveInfo.Invoke(mapper, new object[] { });
                _set(t, result);
            }

            private bool NothingToRetrieve(object value)
            {
                // Nothing to fetch means a null Oid or an empty sequence. A null value matches
                // neither test and goes on to retrieval.
                return ((value is Oid) && ((Oid)value).IsNull) ||
                    ((value is IEnumerable) && ((IEnumerable)value).IsEmpty());
            }
        }
    }
}
