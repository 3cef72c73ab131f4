using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa {
    /// <summary>
    /// IAssetType
    /// </summary>
    public interface IAssetType : INameResolver {
		/// <summary>
		/// Token
		/// </summary>
        string Token {
            // Rules accept either the name or this token, and build rule names and error text from
            // it. It is also written as a fixed-length ANSI literal into
            // MultiMultiAudit.AssetType.
            get;
        }

        /// <summary>
        /// Base
        /// </summary>
        IAssetType Base {
            get;
        }

        /// <summary>
        /// Root
        /// </summary>
        IAssetType Root {
            get;
        }

        /// <summary>
        /// Is
        /// </summary>
        /// <param name="possiblebase"></param>
        /// <returns></returns>
        bool Is(IAssetType possiblebase);

        /// <summary>
        /// AssetTypes
        /// </summary>
        IEnumerable<IAssetType> AssetTypes {
            get;
        }

        /// <summary>
        /// ConcreteAssetTypes
        /// </summary>
        ICollection<IAssetType> ConcreteAssetTypes {
            get;
        }

        /// <summary>
        /// HasTypes
        /// </summary>
        bool HasTypes {
            // TrackReverseHistoryAtMultiMultiAuditRule uses this to choose how to get the related
            // type. When true, each row's type is read from the related table; when false, this
            // type's token is used as a constant.
            get;
        }

        /// <summary>
        /// IsLicensed
        /// </summary>
        bool IsLicensed {
            get;
        }

        /// <summary>
        /// GetAttributeDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IAttributeDefinition GetAttributeDefinition(string name);

        /// <summary>
        /// GetEventDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IEventDefinition GetEventDefinition(string name);

        /// <summary>
        /// GetAllAttributeDefinitions
        /// </summary>
        /// <returns></returns>
        ICollection<IAttributeDefinition> GetAllAttributeDefinitions();

        /// <summary>
        /// GetBasicAttributeDefinitions
        /// </summary>
        /// <returns></returns>
        ICollection<IAttributeDefinition> GetBasicAttributeDefinitions();

        /// <summary>
        /// GetOperation
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IOperation GetOperation(string name);

        /// <summary>
        /// GetAllOperations
        /// </summary>
        /// <returns></returns>
        ICollection<IOperation> GetAllOperations();

        /// <summary>
        /// IDAttribute
        /// </summary>
        IAttributeDefinition IDAttribute {
            get;
        }

        /// <summary>
        /// NameAttribute
        /// </summary>
        IAttributeDefinition NameAttribute {
            get;
        }

        /// <summary>
        /// ShortNameAttribute
        /// </summary>
        IAttributeDefinition ShortNameAttribute {
            get;
        }

        /// <summary>
        /// DescriptionAttribute
        /// </summary>
        IAttributeDefinition DescriptionAttribute {
            get;
        }

        /// <summary>
        /// DeletableAttribute
        /// </summary>
        IAttributeDefinition DeletableAttribute {
            get;
        }

        /// <summary>
        /// ReadOnlyAttribute
        /// </summary>
        IAttributeDefinition ReadOnlyAttribute {
            get;
        }

        /// <summary>
        /// DefaultOrderByAttribute
        /// </summary>
        IAttributeDefinition DefaultOrderByAttribute {
            get;
        }

        /// <summary>
        /// DefaultDisplayByAttribute
        /// </summary>
        IAttributeDefinition DefaultDisplayByAttribute {
            get;
        }

        /// <summary>
        /// DefaultHierarchyAttribute
        /// </summary>
        IAttributeDefinition DefaultHierarchyAttribute {
            get;
        }

        /// <summary>
        /// ExternalReferenceAttribute
        /// </summary>
        IAttributeDefinition ExternalReferenceAttribute {
            get;
        }

        /// <summary>
        /// Will return the primary link relation for a given step type
        /// Primary links follow these rules:
        /// 1. If there is exactly one link to the specified relatedtype, that is the primary link.
        /// 2. If there are multiple links to the relatedtype, see if there is a link with the attribute
        /// ("Link{RelatedTypeName}"). If so, that is the primary. E.g. Defect has a link to Reference,
        /// but its primary link is LinkDefect.
        /// 3. If there is exactly one link defined on the relatedtype, return its reciprocal as primary.
        /// Defect has a LinkDefect on Reference, so the primary link to Reference would be LinkDefect.
        /// 4. If there are multiple links to a related type from which steps are being generated, there is no
        /// primary link that can be detected automatically, and the configurator must set the primary link
        /// manually.
        /// </summary>
        /// <param name="relatedtype"></param>
        /// <returns></returns>
        IAttributeDefinition PrimaryRelation(IAssetType relatedtype);

        /// <summary>
        /// SecurityScopeRelation
        /// </summary>
        IAttributeDefinition SecurityScopeRelation {
            get;
        }

        /// <summary>
        /// SecureViaRelation
        /// </summary>
        IAttributeDefinition SecureViaRelation {
            get;
        }

        /// <summary>
        /// ScopeRelation
        /// </summary>
        IAttributeDefinition ScopeRelation {
            get;
        }

        /// <summary>
        /// ViewRights
        /// </summary>
        NamedBitCollection ViewRights {
            // ViewRights, UpdateRights and UpdatePrivileges are NamedBitCollections, each a set of
            // named bits.
            get;
        }

        /// <summary>
        /// UpdateRights
        /// </summary>
        NamedBitCollection UpdateRights {
            get;
        }

        /// <summary>
        /// UpdatePrivileges
        /// </summary>
        NamedBitCollection UpdatePrivileges {
            get;
        }

        /// <summary>
        /// Use the ViewRights chain to grant update rights when this AssetType has no Update rights defined in Meta,
        /// unless security checking has been disabled for this type.
        /// </summary>
        bool UseViewPermissionsForUpdate {
            get;
        }

        /// <summary>
        /// ActualUpdateRights
        /// </summary>
        NamedBitCollection ActualUpdateRights {
            get;
        }

        /// <summary>
        /// DisplayName
        /// </summary>
        string DisplayName {
            get;
        }

        /// <summary>
        /// IsCanned
        /// </summary>
        bool IsCanned {
            get;
        }

        /// <summary>
        /// TryGetAttributeDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        bool TryGetAttributeDefinition(string name, out IAttributeDefinition def);

        /// <summary>
        /// TryGetOperation
        /// </summary>
        /// <param name="name"></param>
        /// <param name="op"></param>
        /// <returns></returns>
        bool TryGetOperation(string name, out IOperation op);

        /// <summary>
        /// ChangedEvent
        /// </summary>
        IEventDefinition ChangedEvent {
            get;
        }
    }
}
