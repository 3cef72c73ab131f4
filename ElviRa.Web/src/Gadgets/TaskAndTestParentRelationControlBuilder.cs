/*
 * Builds parent-relation controls for tasks and tests whose popup can switch to a
 * template-specific dropdown widget. GetNeededAttributes adds AssetState to the base selection so
 * the loaded asset carries the state that GetPopupWidgetPath later reads and casts to
 * WorkitemState. Only the Template state changes the path; every other state yields the same path
 * as a plain asset.
 */
using ElviRa.Retrieval;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class TaskAndTestParentRelationControlBuilder : ParentRelationControlBuilder {
        public TaskAndTestParentRelationControlBuilder(IScriptSite scriptSite, ILocalizer localizer,
                                         IDataRetriever dataRetriever, IUpdaterSite updaterSite, IUrlResolver urlResolver) 
                                         : base(scriptSite, localizer, dataRetriever, updaterSite, urlResolver) {}

		public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
			var attributes = new AttributeSelection(base.GetNeededAttributes(dietInfo));
			attributes.Add(dietInfo.AttributeDefinition.AssetType.GetAttributeDefinition("AssetState"));

			return attributes;
		}

        protected override string GetPopupWidgetPath(ControlInfo info) {

            IAttributeDefinition def = info.AttributeDefinition;
            // The cast relies on AssetState having been loaded through GetNeededAttributes.
            WorkitemState assetState = (WorkitemState)info.Asset.GetAttributeValue("AssetState");

			// The path is asset-type token, then mode, then relation name; for a template asset of
			// token X with relation Parent this gives
			// Widgets/Containers/DropDowns/XTemplateParent, and for any other state it gives
			// XParent.
			return
                string.Format("Widgets/Containers/DropDowns/{0}{1}{2}", def.AssetType.Token, GetMode(assetState), def.Name);
        }

        private static string GetMode(WorkitemState assetState) {
            switch (assetState) {
                case WorkitemState.Template: return "Template";
                default: return string.Empty;
            }
        }
    }
}
