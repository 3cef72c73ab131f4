/*
 * Extends an asset-list detail widget for bulk inactivation. When the required-at-close feature
 * toggle is on, it registers a client entry point that checks the valid assets before anything is
 * submitted. Valid assets are queried once and cached as top-level entries that each carry child
 * assets, and the flat list is built from those children. GetResolvedOids asks the enforcement
 * service, group by group, which assets are resolved and returns their oids. The same toggle
 * decides whether the header link calls the client handler or posts back directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controls
{
	public class BulkInactivateDetailWidget : ControlManagerAssetListDetailWidget
	{
		/// <summary>
		/// Filled on the first read of ValidAssetsByScheme and never reset, so QueryValidAssets
		/// runs at most once per widget instance.
		/// </summary>
		private AssetList _validAssetsByScheme;

		private AssetList ValidAssetsByScheme
		{
			get
			{
				return _validAssetsByScheme ?? (_validAssetsByScheme = QueryValidAssets());
			}
		}

		protected override AssetList ValidAssets
		{
			// Builds a new flat list on every read from the children of each top-level entry;
			// entries with 3 and 2 children give 5 assets.
			get { return new AssetList(ValidAssetsByScheme.SelectMany(scheme => scheme.Children)); }
		}

		protected override void InternalOnPreRender(EventArgs e)
		{
			var features = Locator.Resolve<FeatureToggles>(); 
			if (features.IsRequiredAtCloseEnabled)
			{
			    IncludeBulkCloseScripts();
			}

			base.InternalOnPreRender(e);
		}

		protected override string GridTableClassName
		{
			get { return "asset-list mt-16 bulkclose"; }
		}

		protected override IQuery2 BuildQuery()
		{
			var query = base.BuildQuery();
			// The enforcement service adds its grouping to the base query, and the same query
			// object is returned.
			Locator.Resolve<IImportantEnforcementService>().BuildGroupQuery(query);
			return query;
		}

		private void IncludeBulkCloseScripts()
		{
			var urlResolver = Locator.Resolve<IUrlResolver>();
			var urls = new Dictionary<string, string>
						{
							{"isResolvedByOidToken", urlResolver.MvcAction("IsResolvedByOidToken", "ImportantEnforcement", null)},
							{"groupAssetsByScheme", urlResolver.MvcAction("GroupAssetsByScheme", "ImportantEnforcement", null)}
						};

			// V1.Tmpl is declared before the entry point that runs on the page is registered.
			ScriptSite.Uses("V1.Tmpl");
			// Registered once under this key, with the scheme grouping, both action URLs, the
			// asset type and whether any child asset type needs required-field checks.
			ScriptSite.RegisterOneTimeScript("ImportantFieldsEnforceRequiredAtClose", "V1Next.entryPoints.EnforceRequiredAtClose(#)",
												 new
												 {
													 schemes = Locator.Resolve<IImportantEnforcementService>().AssetsByScheme(ValidAssetsByScheme),
													 urls,
													 assetType = AssetTypeKey,
													 shouldCheckRequiredFields = ValidAssets.Any(asset => Helper.CheckRequiredFieldsForChildAsset(asset.AssetType)),
                           isSingleEnforcement = false
												 });
		}

		protected override Oid[] GetResolvedOids()
		{
			var importantEnforcementService = Locator.Resolve<IImportantEnforcementService>();
			var schemes = importantEnforcementService.AssetsByScheme(ValidAssetsByScheme);
			// One flag covers every scheme: it is true if any valid asset's type needs
			// required-field checks.
			var shouldCheckRequiredFields = ValidAssets.Any(asset => Helper.CheckRequiredFieldsForChildAsset(asset.AssetType));
			var resolvedOids = new List<Oid>();
			foreach (var schemeExceptionsKeyValuePair in schemes)
			{
				// Only entries whose status is exactly "RESOLVED" are kept, and each key is turned
				// into an Oid.
				resolvedOids.AddRange(importantEnforcementService
										.IsResolvedByOidToken(schemeExceptionsKeyValuePair.Value, AssetTypeKey, shouldCheckRequiredFields)
										.Where(x => x.Value == "RESOLVED").Select(x => Helper.ToOid(x.Key)));
			}

			// Copies the collected oids into an array in the order the schemes yielded them.
			var oidsOfResolvedAssets = new Oid[resolvedOids.Count];
			for (int i = 0; i < resolvedOids.Count; i++)
			{
				oidsOfResolvedAssets[i] = resolvedOids[i];
			}
			
			return oidsOfResolvedAssets;
		}

		protected override string GetHeaderLinksAction()
		{
            // With the toggle on, the client handler receives this widget's UniqueID; with it off,
            // a standard postback carries GetOperation's value.
            string postBackAction = Locator.Resolve<FeatureToggles>().IsRequiredAtCloseEnabled
                                        ? "V1Next.entryPoints.CloseInactivateWorkitemsOnClickHandler('" + this.UniqueID + "')"
                                        : Page.ClientScript.GetPostBackEventReference(this, GetOperation());

            // Nothing is submitted unless the gadget validates. Pending updates are sent before
            // the action, and "return false" stops the link's default navigation.
            return "if(V1.Html.Validate.ValidateGadget('" + UniqueID + "')){ V1.Widgets.SubmitAllUpdates(); " + postBackAction + " }; return false;";
		}
	}
}
