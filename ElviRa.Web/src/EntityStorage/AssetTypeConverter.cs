/*
 * Converts asset types to and from their string token, resolving tokens through the meta model
 * given by the MetaModel setter, which must be set before any string is converted.
 */
using ElviRa.EntityStorage.Conversion;
using ElviRa.Meta;
using ElviRa.Web.Injection;

namespace ElviRa.Web.EntityStorage {
	[Converter(typeof(IAssetType))]
	public class AssetTypeConverter : ConverterImpl<IAssetType>, INeedMetaModel {
		IMetaModel _metaModel;
		public IMetaModel MetaModel { set { _metaModel = value; } }
		protected override IAssetType From(string input) {
			return _metaModel.GetAssetType(input);
		}

		protected override string To(IAssetType input) {
			return input.Token;
		}
	}
}
