/*
 * Finds display names for assets and attribute definitions by searching the column manager's
 * columns. Meta-model types and attribute definitions are read once from Global.MetaModel into
 * static fields when the class initializes. GetName(Asset) picks a path by whether the asset is an
 * attribute definition or an asset type. An attribute's name becomes the heading of the first
 * column whose term for the asset type selects that attribute. Lookup failures become fixed
 * placeholder strings, not exceptions.
 */
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Web.DomainServices {
    public class ColumnNameService : IColumnNameService {
        /// <summary>
        /// These static initializers run on first use of the class, so Global.MetaModel must
        /// already be available by then.
        /// </summary>
        private static readonly IAssetType _assetType = Global.MetaModel.GetAssetType("AssetType");
        private static readonly IAssetType _attributeDefinition = Global.MetaModel.GetAssetType("AttributeDefinition");
        private static readonly IAttributeDefinition _attributeAssetName = Global.MetaModel.GetAttributeDefinition("AttributeDefinition.Asset.Name");
        private static readonly IAttributeDefinition _attributeName = Global.MetaModel.GetAttributeDefinition("AttributeDefinition.Name");
        private static readonly IAttributeDefinition _attributeIsDeleted = Global.MetaModel.GetAttributeDefinition("AttributeDefinition.IsDeleted");

        /// <summary>
        /// The asset types and the three attributes that GetAttributeDefinitionName reads from an
        /// attribute-definition asset.
        /// </summary>
        public static IAssetType[] ColumnAssetTypes = {_assetType, _attributeDefinition};

        public static IAttributeDefinition[] ColumnSelection = {
            _attributeAssetName, _attributeName, _attributeIsDeleted
        };

        /// <summary>
        /// Attribute-definition assets are matched with Is and asset-type assets with reference
        /// equality. Any other asset yields "Unknown".
        /// </summary>
        public string GetName(Asset asset) {
            if (asset.AssetType.Is(_attributeDefinition)) {
                return GetAttributeDefinitionName(asset);
            }
            if (asset.AssetType == _assetType) {
                return GetAssetTypeName(asset);
            }
            return "Unknown";
        }

        /// <summary>
        /// A MetaException while looking up the heading counts as having no name.
        /// </summary>
        public bool HasName(IAttributeDefinition attributeDefinition) {
            try {
                return HasAttributeDefinitionColumnName(attributeDefinition.AssetType, attributeDefinition.Name);
            } catch (MetaException) {
                return false;
            }
        }

        public string GetName(IAttributeDefinition attributeDefinition) {
            try {
                return GetAttributeDefinitionColumnName(attributeDefinition.AssetType, attributeDefinition.Name);
            } catch (MetaException) {
                return "Unknown'AttributeDefinition";
            }
        }

        /// <summary>
        /// Returns null when either the stored asset-type name or the attribute name is null.
        /// Returns a placeholder for deleted definitions or when the type lookup fails. Otherwise
        /// it returns the column heading, or the "Not Assigned To Column" placeholder.
        /// </summary>
        private static string GetAttributeDefinitionName(Asset asset) {
            var name = (string) null;
            var assetName = new DB.Str(asset.GetAttribute(_attributeAssetName).Value);
            if (!assetName.IsNull) {
                var attributeName = new DB.Str(asset.GetAttribute(_attributeName).Value);
                if (!attributeName.IsNull) {
                    // The cast needs a stored boolean; a null value would throw here rather than
                    // fall into a placeholder.
                    var isDeleted = (bool) asset.GetAttribute(_attributeIsDeleted).Value;
                    if (isDeleted) {
                        name = "Deleted'AttributeDefinition";
                    } else {
                        try {
                            var assetType = Global.MetaModel.GetAssetType((string)assetName);
                            name = GetAttributeDefinitionColumnName(assetType, (string)attributeName);
                        } catch (MetaException) {
                            name = "Unknown'AttributeDefinition";
                        }
                    }
                }
            }
            return name;
        }

        private static bool HasAttributeDefinitionColumnName(IAssetType assetType, string attributeName) {
            return !string.IsNullOrEmpty(GetColumnHeading(assetType, attributeName));
        }

        private static string GetAttributeDefinitionColumnName(IAssetType assetType, string attributeName) {
            var name = GetColumnHeading(assetType, attributeName);
            // Only a null heading is replaced. An empty heading is returned as is, while
            // HasAttributeDefinitionColumnName treats it as absent.
            return name ?? "Unknown'Not Assigned To Column";
        }

        /// <summary>
        /// For a type with subtypes, the attribute is resolved on each concrete type in turn and
        /// the first non-empty heading wins. Columns are still indexed by the original asset type.
        /// </summary>
        private static string GetColumnHeading(IAssetType assetType, string attributeName) {
            var columnHeading = (string) null;
            if (assetType.HasTypes) {
                foreach (var concreteAssetType in assetType.ConcreteAssetTypes) {
                    columnHeading = FindAColumnHeading(attributeName, assetType, concreteAssetType);
                    if (!string.IsNullOrEmpty(columnHeading)) {
                        break;
                    }
                }
            } else {
                columnHeading = FindAColumnHeading(attributeName, assetType, assetType);
            }
            return columnHeading;
        }

        public static bool HasColumnHeading(IAssetType assetType, string attributeName) {
            return !string.IsNullOrEmpty(GetColumnHeading(assetType, attributeName));
        }

        /// <summary>
        /// Each column is indexed by assetType, while the attribute definition comes from
        /// concreteAssetType. The first match in GetAllColumns order wins, and null is returned
        /// when none matches.
        /// </summary>
        private static string FindAColumnHeading(
            string attributeName, IAssetType assetType, IAssetType concreteAssetType) {
            string columnHeading = null;
            var attributeDefinition = concreteAssetType.GetAttributeDefinition(attributeName);
            IEnumerable<IColumnManagerColumn> columns = Global.ColumnManager.GetAllColumns();
            foreach (var column in columns) {
                var columnTerm = column[assetType];
                if (columnTerm != null && columnTerm.Selection.Contains(attributeDefinition)) {
                    columnHeading = column.Heading;
                    break;
                }
            }
            return columnHeading;
        }

        /// <summary>
        /// An asset-type asset stores a type name in its Name attribute; that name is resolved to
        /// the meta type's DisplayName. A null stored name gives null.
        /// </summary>
        private static string GetAssetTypeName(Asset asset) {
            string name = null;
            try {
                var attributeDefinition = asset.AssetType.GetAttributeDefinition("Name");
                var str = new DB.Str(asset.GetAttribute(attributeDefinition).Value);
                if (!str.IsNull) {
                    name = Global.MetaModel.GetAssetType((string)str).DisplayName;
                }
            } catch (MetaException) {
                name = "Unknown'AttributeDefinition";
            }
            return name;
        }
    }
}
