/*
 * Builds the URLs that appear in API output. ApiPathGenerator derives data links from a base path,
 * uses a /New/ link for unsaved assets, and resolves app-relative "~/" URLs. MetaPathGenerator
 * derives metadata links for asset types, attributes and operations.
 */
using System;
using System.Web;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Api {
	internal class ServerMetaException : Exception {
		public ServerMetaException(string message, Exception inner)
			: base(message, inner) {
		}
	}

	public class ApiPathGenerator {
		private readonly String _basepath;
		private readonly String _apppath;

		public ApiPathGenerator(string basepath, string apppath) {
			_basepath = basepath;
			_apppath = apppath;
		}

		public string Generate(Asset asset) {
			// An unsaved asset has a null oid, so it links to base/New/Type instead.
			return asset.Oid.IsNull ? _basepath + "/New/" + asset.AssetType.Token : Generate(asset.Oid);
		}

		public string Generate(IAssetType assettype) {
			return _basepath + "/Data/" + assettype.Token;
		}

		public string Generate(IAttribute attrib) {
			return Generate(attrib.Asset) + "/" + attrib.Definition.Name;
		}

		public string Generate(Oid oid) {
			// Yields base/Data/Type/Key, with /Moment added for oids that have a moment;
			// concatenating null adds nothing when there is none.
			return Generate(oid.AssetType)
				+ "/" + oid.Key
				+ (oid.HasMoment ? "/" + oid.Moment : null);
		}

		public string Resolve(string url) {
			if (url == null || url.Length == 0) {
				return null;
			}
			if (url.StartsWithOrdinal("~/") && _apppath != null) {
				// Trim removes every leading and trailing ~ and /, so "~/img/a.png" becomes the
				// app path plus "/img/a.png". Without an app path the URL is returned unchanged,
				// and an empty URL gives null.
				return _apppath + "/" + url.Trim('~', '/');
			}
			return url;
		}
	}

	public class MetaPathGenerator {
		private readonly String _basepath;

		public MetaPathGenerator(string basepath) {
			_basepath = basepath;
		}

		public string Generate() {
			return _basepath + "/";
		}

		public string Generate(IAssetType type) {
			return Generate() + type.Token;
		}

		public string Generate(IAssetType type, IOperation op) {
			return Generate(type) + "/" + op.Name;
		}

		public string Generate(IAttributeDefinition attribdef) {
			return Generate(attribdef.AssetType) + "/" + attribdef.Name;
		}
	}
}
