using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for singe line of text attribute, read only mode is a link
    /// </summary>
    public class TextLinkByRelation : TextLinkByRelationBase
    {
        public TextLinkByRelation(IScriptSite scriptSite, ILocalizer localizer,
            IDataRetriever dataRetriever, IUpdaterSite updaterSite, Models.IUrlResolver urlResolver)
            : base(scriptSite, localizer, dataRetriever, updaterSite, urlResolver)
        {
        }
		/// <summary>
		/// This control for the moment does not support editing
		/// </summary>
		public override bool IsEditable(ControlInfo info)
		{
			return false;
		}

        /// <summary>
        /// This method retorns the text for this control, overriding if the relation is not visible for the Session member.
        /// </summary>
		public override string GetText(ControlInfo info)
		{
			// Restricted relations show the localized notice instead of the related asset's name.
			if (Helper.IsAccessRestricted(info.Asset, info.AttributeDefinition))
			{
				return Localizer.Resolve("AccessRestricted");
			}
			return base.GetText(info);
		}
    }
}
