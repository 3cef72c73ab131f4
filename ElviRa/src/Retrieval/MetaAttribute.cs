/*
 * Declares the attributes that mark a class and its properties for mapping. AutoMapHelper reads
 * them by reflection to find a type's asset type token and its oid, token, attribute and relation
 * properties.
 */
using System;

namespace ElviRa.Retrieval
{
    /// <summary>
    /// Common base with a protected constructor, so only the derived marker attributes can be
    /// created.
    /// </summary>
    public abstract class MetaAttribute : System.Attribute
    {
        protected MetaAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AssetTypeAttribute : MetaAttribute
    {
        public string AssetTypeToken { get; private set; }

        public AssetTypeAttribute(string assetTypeToken)
        {
            AssetTypeToken = assetTypeToken;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OidAttribute : MetaAttribute
    {
        public OidAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AssetTypeTokenAttribute : MetaAttribute
    {
        public AssetTypeTokenAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeDefinitionAttribute : MetaAttribute
    {
        /// <summary>
        /// Holds all names passed to the constructor. When none are given, AutoMapHelper uses the
        /// property's own name.
        /// </summary>
        public string[] AttributeName { get; private set; }
        public bool IsWriteable { get; set; }

        public AttributeDefinitionAttribute(params string[] attributeName)
        {
            AttributeName = attributeName;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class RelationAttribute : MetaAttribute
    {
        public string AttributeName { get; private set; }
        public Type RelatedType { get; private set; }
        /// <summary>
        /// Set as a named argument. When true, AutoMapHelper calls ConsiderDeleted on the mapper
        /// before filtering related rows.
        /// </summary>
        public bool ConsiderDeleted { get; set; }

        public RelationAttribute(string attributeName, Type relatedType)
        {
            AttributeName = attributeName;
            RelatedType = relatedType;
        }
    }
}
