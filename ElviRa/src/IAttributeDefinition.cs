using System;

namespace ElviRa {
    /// <summary>
    /// Attribute Definition Interface
    /// </summary>
    public interface IAttributeDefinition {
        /// <summary>
        /// Name
        /// </summary>
        string Name {
            get;
        }

        /// <summary>
        /// Token
        /// </summary>
        string Token {
            // Rule names are built from the token, for example "Required." or "Validate." plus it.
            // Renaming a token renames those rules.
            get;
        }

        /// <summary>
        /// Base
        /// </summary>
        IAttributeDefinition Base {
            get;
        }

        /// <summary>
        /// AssetType
        /// </summary>
        IAssetType AssetType {
            get;
        }

        /// <summary>
        /// AttributeType
        /// </summary>
        AttributeType AttributeType {
            get;
        }

        /// <summary>
        /// IsReadOnly
        /// </summary>
        bool IsReadOnly {
            get;
        }

        /// <summary>
        /// IsCannedRequired
        /// </summary>
        bool IsCannedRequired {
            get;
        }

        /// <summary>
        /// IsRequired
        /// </summary>
        bool IsRequired {
            // ValidateRelationRule uses this to decide whether a null single-value relation fails.
            get;
        }

        /// <summary>
        /// IsRequiredByCustomer
        /// </summary>
        bool IsRequiredByCustomer { get; set; }

        /// <summary>
        /// IsMultivalue
        /// </summary>
        bool IsMultivalue {
            // Multi-value relations are checked through Added and Removed lists, and single-value
            // ones through Final. RestrictRelatedAssetType rejects single-value relations.
            get;
        }

        /// <summary>
        /// RelatedAssetType
        /// </summary>
        IAssetType RelatedAssetType {
            // Rules treat this as the base type that every linked record must be or derive from.
            get;
        }

        /// <summary>
        /// LeftDefinition
        /// </summary>
        IAttributeDefinition LeftDefinition {
            get;
        }

        /// <summary>
        /// IsJoinedBy
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        bool IsJoinedBy(IAttributeDefinition other);

        /// <summary>
        /// RelatedAttribute
        /// </summary>
        IAttributeDefinition RelatedAttribute {
            get;
        }

        /// <summary>
        /// ReciprocalRelation
        /// </summary>
        IAttributeDefinition ReciprocalRelation {
            get;
        }

        /// <summary>
        /// OrderByAttribute
        /// </summary>
        IAttributeDefinition OrderByAttribute {
            get;
        }

        /// <summary>
        /// DisplayByAttribute
        /// </summary>
        IAttributeDefinition DisplayByAttribute {
            get;
        }

        /// <summary>
        /// VariantOf
        /// </summary>
        IAttributeDefinition VariantOf {
            get;
        }

        /// <summary>
        /// ValidValuesFilter
        /// </summary>
        string ValidValuesFilter {
            get;
        }

        /// <summary>
        /// NewValidValuesFilter
        /// </summary>
        string NewValidValuesFilter {
            get;
        }

        /// <summary>
        /// Coerce
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        object Coerce(object value);

        /// <summary>
        /// DisplayName
        /// </summary>
        string DisplayName {
            // The Required rule copies this into its error text at initialization.
            get;
        }

        /// <summary>
        /// IsName
        /// </summary>
        bool IsName {
            get;
        }

        /// <summary>
        /// IsShortName
        /// </summary>
        bool IsShortName {
            get;
        }

        /// <summary>
        /// IsCustom
        /// </summary>
        bool IsCustom {
            get;
        }

        /// <summary>
        /// IsCanned
        /// </summary>
        bool IsCanned {
            get;
        }
        
        /// <summary>
        /// QuickValuesFilter
        /// </summary>
        string QuickValuesFilter {
            get;
        }

        /// <summary>
        /// NewQuickValuesFilter
        /// </summary>
        string NewQuickValuesFilter {
            get;
        }

        /// <summary>
        /// IsLicensed
        /// </summary>
        bool IsLicensed {
            get;
        }

        /// <summary>
        /// IsSearchable
        /// </summary>
        bool IsSearchable {
            get;
        }
    }
}
