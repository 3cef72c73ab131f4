/*
 * Lookup for member relations that differs from the base behaviour only by its "owners" span and
 * by ShowMyself, which puts showMyself true into the client options.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.MultiValueLookups {
	internal sealed class MemberMultiValueLookup : BaseMultiValueLookup, IMultiValueLookup {
		public MemberMultiValueLookup(IScriptSite scriptSite, ITextLinkBuilder textLinkBuilder) : base(scriptSite, textLinkBuilder) { }

		protected override string SpanName {
			get { return "owners"; }
		}
		
		protected override bool ShowMyself {
			get { return true; }
		}

		public V1ControlRenderer GetRenderableControl(ControlInfo info) {
			AssetList values = CurrentValuesList(info);
			if (!IsEditable(info)) {
				return ProvideJustText(values, SpanName);
			}

			var required = info.AttributeDefinition.IsRequired || (info.Config != null && Helper.ToBool(info.Config["IsRequired"].Value, false));
			ConfigureScriptSite(info, values);
			
			V1Container renderer = new V1Container();
			// The view gets UpdaterId as inputId and DivId as lookupId, the same ids sent as
			// updaterid and divid in the options registered just before.
			renderer.Add(RazorUtility.GetRazorViewAsString(new System.Web.Mvc.ViewDataDictionary { {"inputId", UpdaterId}, {"lookupId", DivId}, { "uiInputId", UiInputId }, {"lookupType", "multi"}, { "tabindex", "50" }}, "~/Views/Shared/_asset-lookup.cshtml"));
			renderer.Add(required ? ValidateRequiredLookupExtensions.BuildRequiredValidator(this, info, ScriptSite, UpdaterId) : 
				info.IsControlRequiredAtClose ? ValidateRequiredLookupExtensions.BuildRequiredAtCloseValidator(this, info, ScriptSite, UpdaterId) : null);

			return renderer;
		}
	}
}
