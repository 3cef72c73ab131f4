/*
 * Renders a multi-value asset lookup for one attribute. Users who cannot edit get a
 * comma-separated span of linked names, and editors get a Razor lookup view plus an optional
 * required validator. BaseMultiValueLookup gathers the current values and checks whether the
 * control is editable. It also builds the option dictionary that ConfigureScriptSite registers
 * with the script site, and derived classes tune those options through the virtual flags and
 * AugmentScriptSiteDictionary. The custom-attribute variant registers its options under a key
 * suffixed with the related asset type token.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using ElviRa.Web.DomValidators;

namespace ElviRa.Web.Gadgets.MultiValueLookups {
	internal sealed class CustomAttributeMultiValueLookup : BaseMultiValueLookup, IMultiValueLookup {
		public CustomAttributeMultiValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder) : base(scriptSite, textLinkBuilder) {}

		protected override string SpanName {
			get { return "customAttribute"; }
		}

		public V1ControlRenderer GetRenderableControl(ControlInfo info) {
			AssetList values = CurrentValuesList(info);
			if(!IsEditable(info)) {
				return ProvideJustText(values, SpanName);
			}

			// The control is required when the attribute definition says so, or when the control
			// config's IsRequired value converts to true; Helper.ToBool falls back to false.
			bool required = info.AttributeDefinition.IsRequired || (info.Config != null && Helper.ToBool(info.Config["IsRequired"].Value, false));
			ConfigureScriptSite(info, values);

			// The second entry is the required validator, else the required-at-close validator
			// when the control needs a value at close, else null.
			var renderer = new V1Container {
				RazorUtility.GetRazorViewAsString(RazorUtility.Dyn2ViewDict(new { UpdaterId, DivId, UiInputId, tabindex = "50", lookupType = "multi" }), "~/Views/Shared/_asset-lookup.cshtml"),
				required ? ValidateRequiredLookupExtensions.BuildRequiredValidator(this, info, ScriptSite, UpdaterId) : info.IsControlRequiredAtClose ? ValidateRequiredLookupExtensions.BuildRequiredAtCloseValidator(this, info, ScriptSite, UpdaterId) : null
			};
			return renderer;
		}

		private void ConfigureScriptSite(ControlInfo info, AssetList assets) {
			var configuration = ConstructScriptSiteArray(info, assets);
			AugmentScriptSiteDictionary(configuration, info, assets);

			ScriptSite.Uses("V1.AssetLookup");
			// Because the key ends in the related type's token, lookups for different related
			// asset types register under different array names.
			ScriptSite.RegisterArray("V1.AssetLookup.Register." + info.AttributeDefinition.RelatedAssetType.Token, configuration, "V1.AssetLookup.Register(#)");
		}
	}


	/// <summary>
	/// Holds the shared state of a lookup instance: three element ids fixed in the constructor and
	/// the flags written into the client options. Subclasses supply SpanName and may override the
	/// flags or add options.
	/// </summary>
	internal abstract class BaseMultiValueLookup {
		protected readonly IScriptSite ScriptSite;
		private readonly ITextLinkBuilder _textLinkBuilder;
		protected readonly string UpdaterId;
		protected readonly string DivId;
		protected readonly string UiInputId;
		protected abstract string SpanName { get; }

		protected virtual bool CacheSuggestions {
			get { return true; }
		}

		protected virtual bool ShowMyself {
			get { return false; }
		}

		protected virtual bool ShowSuggestions {
			get { return true; }
		}
		protected virtual bool AllowUnassigned {
			get { return false; }
		}

		protected virtual void AugmentScriptSiteDictionary(System.Collections.IDictionary scriptSiteDictionary, ControlInfo info, IEnumerable<Asset> assets) {
		}

		/// <summary>
		/// Each instance draws its three ids from separate Gadget.UniqueID calls, and UpdaterId is
		/// shared by the script options and the validators.
		/// </summary>
		protected BaseMultiValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder) {
			ScriptSite = scriptSite;
			_textLinkBuilder = textLinkBuilder;
			UpdaterId = Gadget.UniqueID();
			DivId = Gadget.UniqueID();
			UiInputId = Gadget.UniqueID();
		}

		/// <summary>
		/// Collects the options for the client-side lookup: element ids, the valid-values filter,
		/// current values shaped by ForDisplay, and the virtual flags. listMode is "brief" only for
		/// custom attributes and empty otherwise.
		/// </summary>
		protected System.Collections.IDictionary ConstructScriptSiteArray(ControlInfo info, IEnumerable<Asset> assets) {
			var listDictionary = new ListDictionary {
				{ "divid", DivId }
				, { "validvaluesfilter", ValidValuesHelper.GetValidValuesFilter2(info.Asset, info.AttributeDefinition) }
				, { "showSuggestions", ShowSuggestions }
				, { "showMyself", ShowMyself }
				, { "allowUnassigned", AllowUnassigned }
				, { "currentvalues", ForDisplay(assets) }
				, { "assetType", info.AttributeDefinition.RelatedAssetType.Token }
				, { "AttributeDefinition", info.AttributeDefinition.Token }
				, { "updaterid", UpdaterId }
				, { "cacheSuggestions", CacheSuggestions }
				, { "isCustomAttribute", info.AttributeDefinition.IsCustom }
				, { "listMode", info.AttributeDefinition.IsCustom ? "brief" : string.Empty }
			};

			// A related type that is a List but not a Status gets a hover template for its base
			// type and no detail template. Every other related type gets both a hover and a detail
			// template for itself.
			if(info.AttributeDefinition.RelatedAssetType.Is(Global.MetaModel.GetAssetType("List")) && !info.AttributeDefinition.RelatedAssetType.Is(Global.MetaModel.GetAssetType("Status"))) {
				listDictionary["hoverTemplate"] = Locator.Resolve<Models.IUrlResolver>().HoverPathTemplate(info.AttributeDefinition.RelatedAssetType.Base);
			} else {
				listDictionary["hoverTemplate"] = Locator.Resolve<Models.IUrlResolver>().HoverPathTemplate(info.AttributeDefinition.RelatedAssetType);
				listDictionary["detailTemplate"] = Locator.Resolve<Models.IUrlResolver>().DetailPathTemplate(info.AttributeDefinition.RelatedAssetType);
			}


			return listDictionary;
		}

		/// <summary>
		/// Example: for values A (deleted), B and C, the span holds the B link, ", " and the C
		/// link. If nothing is written, a container with a non-breaking space is returned instead
		/// of an empty span.
		/// </summary>
		protected V1ControlRenderer ProvideJustText(IEnumerable<Asset> assets, string span) {
			var spanControl = new V1Span(span);
			// Becomes true once any value has been written. It drives the separator and the empty
			// check.
			bool anyWritten = false;
			foreach(Asset asset in assets) {
				if(Helper.IsDeleted(asset)) {
					continue;
				}

				// The name is read through the asset type's NameAttribute, and closed assets are
				// passed as inactive to the read-only link.
				string assetName = asset.GetAttribute(asset.AssetType.NameAttribute).Value.ToString();
				bool inactive = Helper.IsAssetClosed(asset);
				if(anyWritten) {
					spanControl.AddControl(", ");
				}
				spanControl.AddControl(_textLinkBuilder.CreateReadOnlyControl(asset.Oid, assetName, inactive));
				anyWritten = true;
			}

			return anyWritten ? spanControl : new V1Container { "&nbsp;" };
		}

		protected virtual void ConfigureScriptSite(ControlInfo info, AssetList assets) {
			var configuration = ConstructScriptSiteArray(info, assets);
			AugmentScriptSiteDictionary(configuration, info, assets);

			ScriptSite.Uses("V1.AssetLookup");
			ScriptSite.RegisterArray("V1.AssetLookup.Register", configuration, "V1.AssetLookup.Register(#)");
		}

		/// <summary>
		/// The control is editable only when it allows editing and neither the asset nor this
		/// attribute on the asset is read-only.
		/// </summary>
		public bool IsEditable(ControlInfo info) {
			return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset) && !Helper.IsAttributeReadOnly(info.AttributeDefinition, info.Asset);
		}

		/// <summary>
		/// Returns the ';'-joined names from GetText, HTML-encoded; GetExportData returns the same
		/// text unencoded.
		/// </summary>
		public string GetExportText(ControlInfo info) {
			return System.Web.HttpUtility.HtmlEncode(GetText(info));
		}

		public object GetExportData(ControlInfo info) {
			return GetText(info);
		}

		public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
			return Helper.GetRelatedValuesNeededAttributes(dietInfo.AttributeDefinition);
		}

		public string GetText(ControlInfo info) {
			return CurrentValuesList(info).Select(Helper.GetAssetName).Join(";");
		}

		/// <summary>
		/// A new asset has no stored relation, so its values are queried by the oids held in its
		/// attribute. That query runs only when pending updates carry this attribute token;
		/// otherwise the list stays empty. A saved asset's values come from
		/// Helper.BuildRelatedValuesList.
		/// </summary>
		protected AssetList CurrentValuesList(ControlInfo info) {
			var allAssets = new AssetList(Enumerable.Empty<Asset>());
			if(info.Asset.IsNewAsset) {
				if(info.PendingUpdates?[info.AttributeDefinition.Token] != null && info.Asset.GetAttribute(info.AttributeDefinition) != null) {
					var query = new Query2(info.AttributeDefinition.RelatedAssetType);
					query.Filter.Include(query.AssetType.IDAttribute, new OidCollection(info.Asset.GetAttribute(info.AttributeDefinition).Values));
					query.Selection.Add(query.AssetType.GetAttributeDefinition("Name"));
					IDataRetriever retriever = Locator.Resolve<IDataRetriever>();
					QueryResult result = retriever.Retrieve(query);
					allAssets = result.Assets;
				}
			} else {
				allAssets = Helper.BuildRelatedValuesList(info.AttributeDefinition, info.Asset);
			}
			return allAssets;
		}

		/// <summary>
		/// Drops deleted assets and turns each remaining one into an _oid, name and isInactive
		/// entry for the currentvalues option.
		/// </summary>
		protected IEnumerable<ListDictionary> ForDisplay(IEnumerable<Asset> assets) {
			return assets.Where(asset => !Helper.IsDeleted(asset)).Select(asset => new ListDictionary {
				{ "_oid", asset.Oid.Token }
				, { "name", Helper.GetAssetName(asset) }
				, { "isInactive", Helper.IsAssetClosed(asset) }
			});
		}
	}
}
