/*
 * Adds a deferred refresh to the asset controller. RefreshDeferred loads a T2 by oid token,
 * including deleted records, and returns it as Web API-style JSON. The sealed RefreshDeferredUrl
 * override puts this action's URL into AssetInfo's refreshDeferred entry.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;
using System.Web.Mvc;
using ElviRa.Web.Models;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Controllers {
	public abstract class AssetWithDeferredController<T1, T2> : AssetController<T1> where T1 : IModelBuilder where T2 : SmartViewModel, new() {
		protected AssetWithDeferredController(IAssetRecoveryService assetRecoveryService, T1 modelBuilder, IDatabase database)
				: base(assetRecoveryService, modelBuilder, database) {
		}

		[HttpGet]
		public JsonNetResult RefreshDeferred(string oidToken) {
			var model = Database.FindByIdIncludingDeleted<T2>(oidToken);
			return new JsonNetResult(model, JsonSerializerStyle.WebApiStyle);
		}

		protected sealed override string RefreshDeferredUrl(string oidToken) =>
			Locator.Resolve<IUrlResolver>().GetAssetActionUrl(oidToken, "RefreshDeferred");
	}
}
