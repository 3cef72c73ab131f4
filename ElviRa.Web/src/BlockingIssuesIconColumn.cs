/*
 * Shows an icon link for open blocking issues on primary workitems and epics. The count attribute
 * "BlockingIssues[AssetState!='Closed'].@Count" is selected for both types. At render time it is
 * resolved against each asset's own type. The cell registers a script that makes the column's
 * links open as dialogs. It adds a marker class when the count is above zero, and it includes the
 * link either in edit mode or when issues exist. The string and export values are the localized
 * tooltip text with the count filled in.
 */
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;

namespace ElviRa.Web
{
	public class BlockingIssuesIconColumn : CustomColumnTerm
	{
		/// Don't ask why, but we want to use PrimaryWorkitem instead of Workitem
		private const string blockingIssueString = "BlockingIssues[AssetState!='Closed'].@Count";

		public BlockingIssuesIconColumn(IProfile config) : base(config)
		{
			Title = "ColumnTitle'BlockingIssuesIcon";

			var primaryWorkitemAssetType = ColumnTerm.Meta.GetAssetType("PrimaryWorkitem");
			var epicAssetType = ColumnTerm.Meta.GetAssetType("Epic");

			// The same count term is selected for both asset types because a row can be either
			// one.
			Selection.Add(primaryWorkitemAssetType.GetAttributeDefinition(blockingIssueString));
			Selection.Add(epicAssetType.GetAttributeDefinition(blockingIssueString));

			AssetTypes = new AssetTypeSelection(new[] { primaryWorkitemAssetType, epicAssetType });
		}

		public override bool IsExportable
		{
			get
			{
				return true;
			}
		}

		public override Justification Justification
		{
			get
			{
				return Justification.Center;
			}
		}

		public override bool IsSortable
		{
			get { return true; }
		}

		public override V1ControlRenderer GetCellContents(CellArguments args)
		{
			args.ScriptSite.Uses("V1.Gadgets.BlockingIssue");

			// The script key is fixed rather than per asset. The container ID fills the #
			// placeholder.
			args.ScriptSite.RegisterOneTimeScript("V1.Gadgets.BlockingIssue",
			                                      "V1.Gadgets.BlockingIssue.ModalizeLinks(#)", args.ContainerID);

			var divContainer = new V1Span("blocking-issues-column");

			if (HasBlockingIssues(args.Asset))
			{
				divContainer.AddClass("has-blocking-issues");
			}

			// In edit mode the link is rendered even when the count is zero.
			if (args.ControlMode == ControlMode.Edit || HasBlockingIssues(args.Asset))
			{
				divContainer.Add(CreateBlockingIssuesLink(args.Asset));
			}

			return divContainer;
		}

		private V1Link CreateBlockingIssuesLink(Asset asset)
		{
			var urlHelper = Locator.Resolve<IUrlHelper>();
			var link = new V1Link("blocking-issues-link")
			           	{
							Href = urlHelper.Action("BlockingIssues","BlockingIssue", new { oidToken = asset.Oid }),
							Title = Global.Loc.Resolve("Tooltip'BlockingIssues")
			           	};
			link.AddControl(CreateBlockingIssuesIcon(asset));

			// The decorator adds the dialog attributes to the finished link, after the icon has
			// been placed inside it.
			var linkDecorator = Locator.Resolve<IBlockingIssuesLinkDecorator>();
			linkDecorator.DecorateLinkWithDialogAttributes(asset, link);

			return link;
		}

		private V1Svg CreateBlockingIssuesIcon(Asset asset)
		{
			var blockingIssuesCount = GetCountOfBlockingIssuesFor(asset);
			var formatString = Global.Loc.Resolve("Tooltip'BlockingIssues'Icon");
			var formattedText = string.Format(formatString, blockingIssuesCount);

			return new V1Svg(new IconModel("blocking-issues", formattedText));
		}

		private bool HasBlockingIssues(Asset asset)
		{
			return GetCountOfBlockingIssuesFor(asset) > 0;
		}

		private int GetCountOfBlockingIssuesFor(Asset asset)
		{
			var attrDef = asset.AssetType.GetAttributeDefinition(
				blockingIssueString);
			// The count arrives as a double and is truncated to int, so 2.0 becomes 2.
			return (int) (double) asset.GetAttributeValue(attrDef);
		}

		public override string GetStringValue(CellArguments args)
		{
			// This reads the same count attribute but converts it with Convert.ToInt32 instead of
			// the double cast.
			var iAttr = args.Asset.GetAttribute(args.Asset.AssetType.GetAttributeDefinition(blockingIssueString));
			var count = System.Convert.ToInt32(iAttr.Value);
            var formatString = Global.Loc.Resolve("Tooltip'BlockingIssues'Icon");
			return string.Format(formatString, count);
		}

		public override object GetExportValue(CellArguments args)
		{
			// Export returns the localized sentence, so exported cells contain text, not a bare
			// number.
			return GetStringValue(args);
		}
	}
}
