/*
 * Lookup for strategic themes, rendered like the other multi-value lookups but with suggestion
 * caching turned off. It also adds the asset's scope to the client options as a "with" parameter.
 * It keeps the base ConfigureScriptSite, so its options register under the plain
 * V1.AssetLookup.Register key.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.MultiValueLookups{
	internal sealed class StrategicThemeMultiValueLookup : BaseMultiValueLookup, IMultiValueLookup {
		public StrategicThemeMultiValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder) : base(scriptSite, textLinkBuilder) { }

		protected override string SpanName {
			get { return "strategicThemes"; }
		}

		protected override bool CacheSuggestions {
			get { return false; }
		}

		/// <summary>
		/// Called by the base ConfigureScriptSite after ConstructScriptSiteArray and before
		/// registration. It adds with = { $ScopeContext: the asset's scope value as text } to the
		/// options.
		/// </summary>
		protected override void AugmentScriptSiteDictionary(IDictionary scriptSiteDictionary, ControlInfo info, IEnumerable<Asset> assets) {
			scriptSiteDictionary["with"] = new Dictionary<string, string> {
				{ "$ScopeContext", info.Asset.GetAttributeValue(info.Asset.AssetType.ScopeRelation).ToString() }
			};
		}
		
		public V1ControlRenderer GetRenderableControl(ControlInfo info) {
			AssetList values = CurrentValuesList(info);
			if(!IsEditable(info)) {
				return ProvideJustText(values, SpanName);
			}

			// Same rule as the other lookups: the attribute's own flag, or a config IsRequired
			// that converts to true.
			bool required = info.AttributeDefinition.IsRequired || (info.Config != null && Helper.ToBool(info.Config["IsRequired"].Value, false));
			ConfigureScriptSite(info, values);
			
			V1Container renderer = new V1Container();
			renderer.Add(RazorUtility.GetRazorViewAsString(new System.Web.Mvc.ViewDataDictionary { { "inputId", UpdaterId }, { "lookupId", DivId }, { "uiInputId", UiInputId }, { "lookupType", "multi" }, { "tabindex", "50" } }, "~/Views/Shared/_asset-lookup.cshtml"));
			renderer.Add(required ? ValidateRequiredLookupExtensions.BuildRequiredValidator(this, info, ScriptSite, UpdaterId) : 
				info.IsControlRequiredAtClose ? ValidateRequiredLookupExtensions.BuildRequiredAtCloseValidator(this, info, ScriptSite, UpdaterId) : null);

			return renderer;
		}
	}
}
