using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// Provides edit mode for single line of text attribute, read only mode is a text link
    /// </summary>
    public class TextLinkByRelationWithNone : TextLinkByRelationBase
    {
        public TextLinkByRelationWithNone(IScriptSite scriptSite, Util.ILocalizer localizer,
            IDataRetriever dataRetriever, global::ElviRa.Web.Util.IUpdaterSite updaterSite, Models.IUrlResolver urlResolver)
            : base(scriptSite, localizer, dataRetriever, updaterSite, urlResolver)
        {
        }

        public override bool IsEditable(ControlInfo info)
		{
			// Always read-only, whatever the asset's permissions.
			return false;
		}

        public override string GetText(ControlInfo info)
        {
            string result = base.GetText(info);
            // Blank or whitespace text is replaced by the localized "None".
            if (result.IsNullOrWhiteSpace())
            {
                result = Localizer.Resolve("None");
            }
            return result;
        }
    }
}
