/*
 * Grid column, limited to the listed asset types, that renders a link to the conversations
 * mentioning the row's asset. The constructor adds the mention-count attribute to the column's
 * selection, so each row is loaded with it. GetCellContents returns an empty container for deleted
 * assets. For other assets it builds a link with a localized title, an href from the URL resolver,
 * and the asset type as a data attribute. It marks the link when the count is above zero and adds
 * a normal icon and a hover icon.
 */
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web
{
    public class ExpressAboutColumn : CustomColumnTerm
    {
        private const string MentionsCountSelectionToken = "BaseAsset.MentionedInExpressions.@Count";

        public ExpressAboutColumn(Profile.IProfile config) : base(config)
        {
            // Type names are resolved against Meta; the column applies only to these asset types.
            AssetTypes = new AssetTypeSelection(new[]
                    {
                        "Member",
                        "Defect",
                        "Test",
                        "Task",
                        "TestSet",
                        "Theme",
                        "Story",
                        "RegressionSuite",
                        "RegressionPlan",
                        "RegressionTest",
                        "Schedule",
                        "BuildRun",
                        "BuildProject",
                        "Goal",
                        "Team",
                        "Retrospective",
                        "ChangeSet",
                        "Request",
                        "Issue",
                        "Timebox",
                        "Scope",
                        "Epic",
                    }, Meta);

            Selection.Add(MentionsCountAttributeDefinition);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var container = new V1Container();
            // Deleted assets get an empty container, so no link is shown.
            if (Helper.IsDeleted(args.Asset))
            {
                return container;
            }

            var mentionsCount = args.Asset.GetAttributeValue(MentionsCountAttributeDefinition);
            // The count value is unboxed as a double, so it has to arrive as a double. It is then
            // truncated, so 2.0 becomes 2 and the asset counts as having conversations.
            var hasConversations = (int)(double)mentionsCount > 0;

            var assetOid = args.Asset.Oid.Token;
            var assetType = args.Asset.AssetType.Token;

            var actionsDiv = new V1Div("notecolumn");
            var localizer = Locator.Resolve<ILocalizer>();
            var titleText = localizer.Resolve("Button`ExpressionAboutAsset");

            var viewExpressesAboutLink = new V1Link("links") { Title = titleText };
            var urlResolver = Locator.Resolve<IUrlResolver>();
            var aboutExpressionsViewUrl = urlResolver.ExpressAboutPath(assetOid);

            viewExpressesAboutLink.Attributes.Add("data-assettype", assetType);
            viewExpressesAboutLink.Attributes.Add("href", aboutExpressionsViewUrl);
            var conversationsSvg = new V1Svg(new IconModel("conversations", titleText, "attachment-links-icon"));

            if (hasConversations)
            {
                // The "has" class is added only when at least one mention exists.
                viewExpressesAboutLink.AddClass("has");
            }

            viewExpressesAboutLink.Add(conversationsSvg);

            // A second icon, the hover variant, goes into the same link after the normal one.
            conversationsSvg = new V1Svg(new IconModel("attachment-links-hover", titleText, "attachment-links-icon-hover"));
            viewExpressesAboutLink.Add(conversationsSvg);

            actionsDiv.Add(viewExpressesAboutLink);

            container.Add(actionsDiv);

            return container;
        }

        /// <summary>
        /// Looks the definition up in Meta on every access.
        /// </summary>
        private IAttributeDefinition MentionsCountAttributeDefinition
        {
            get { return Meta.GetAttributeDefinition(MentionsCountSelectionToken); }
        }
    }
}
