/*
 * Prefills a new Request from the asset it is created under. A Scope context only sets
 * Request.Scope. An Epic context copies shared attributes and is recorded as SpurredBy. An Idea
 * context copies its summary and description and links the idea's key. The checks run in that
 * order and the first matching type wins; any other or null context returns false, and errors are
 * rewrapped with the context.
 */
using System;
using static ElviRa.Extensions;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {
	public class RequestInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var scopeAssetType = meta.GetAssetType("Scope");
				var epicAssetType = meta.GetAssetType("Epic");
				if (context == null || context.IsNull) {
					return false;
				}

				if (context.AssetType.Is(scopeAssetType)) {
					return InitializeFromScope(asset, context, meta);
				}

				if (context.AssetType.Is(epicAssetType)) {
					return InitializeFromEpic(asset, context, svc);
				}

				var ideaAssetType = meta.GetAssetType("Idea");
				if (context.AssetType.Is(ideaAssetType)) {
					return InitializeFromIdea(asset, context, svc);
				}

				return false;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize Request for context " + context, ex);
			}
		}
		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}

		private bool InitializeFromIdea(Asset asset, Oid context, IServices svc) {
			var init = new QueryingAttributeInitializer(context, asset, svc);
			init.Copy("Summary", "Name");
			init.Copy("Description", "Description");
			// The Ideas attribute receives the context's key rather than the Oid itself.
			init.Set("Ideas", context.Key);
			return init.Execute();
		}
		private bool InitializeFromScope(Asset asset, Oid context, IMetaModel meta) {
			var scope = meta.GetAttributeDefinition("Request.Scope");
			asset.SetAttributeValue(scope, context);
			return true;
		}
		private bool InitializeFromEpic(Asset asset, Oid context, IServices svc) {
			var toCopy = new[] {"Name", "Description", "Scope", "Reference", "Source"};

			var query = new Query2(context);
			// Only these attributes are fetched, and the first returned asset is used, so an epic
			// that cannot be read makes the indexing throw.
			Array.ForEach(toCopy, query.Select);
			var epic = svc.Retrieve(query).Assets[0];

			foreach (var attr in toCopy) {
				asset.InsersectingCopy(attr, epic);
			}
			asset.SetAttributeValue("SpurredBy", context);
			return true;
		}
	}
}
