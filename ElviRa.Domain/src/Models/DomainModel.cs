/*
 * Wraps meta-model asset types in typed accessors: AssetModel looks attribute definitions up by
 * name on its asset type, and TeamAssetModel exposes one of the Team attributes as a property.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Models {
	public class AssetModel
	{
		public readonly IAssetType AssetType;

		public AssetModel(IAssetType assetType) {
			AssetType = assetType;
		}

		protected IAttributeDefinition GetAttribute(string name) {
			return AssetType.GetAttributeDefinition(name);
		}
	}

	public class DomainModel {

		private readonly IMetaModel _meta;

		public DomainModel(IMetaModel meta) {
			_meta = meta;
		}

		public TeamAssetModel Team {
			// A new wrapper is built on each read of this property; nothing is cached.
			get { return new TeamAssetModel(_meta.GetAssetType("Team")); }
		}

	}
	public class TeamAssetModel : AssetModel{
		public TeamAssetModel(IAssetType assetType) : base(assetType) {
		}

		public IAttributeDefinition CapacityExcludedMembers { get { return GetAttribute("CapacityExcludedMembers"); } }
	}
}
