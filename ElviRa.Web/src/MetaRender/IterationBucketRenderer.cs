/*
 * Renders a two-column iteration panel. The left side shows a message and, for roll-forward or
 * close actions, a confirm button. The right side shows the next iteration as a drop target, or an
 * add button when no next iteration exists. All data comes from the controller's ActionInfo,
 * NextIterationInfo, CreateInfo and titles; the renderer turns them into grid tables, attributes
 * and client script calls, and registers each script module it uses with ScriptSite.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
	public class IterationBucketRenderer : BaseReversingRenderer<IIterationBucketController> {
        private readonly ITextLinkBuilder _textLinkBuilder;
        private readonly IUrlHelper _urlHelper;
        private readonly IAssetIconService _assetIconService;

        public IterationBucketRenderer(
            string id,
            ITextLinkBuilder textLinkBuilder,
            IUrlHelper urlHelper,
            IAssetIconService assetIconService) : base(id) {
		    _textLinkBuilder = textLinkBuilder;
		    _urlHelper = urlHelper;
		    _assetIconService = assetIconService;
		}

        protected override void InternalRender(HtmlTextWriter writer) {
			var table = new GridTable("IterationBucket");
			GridRow row = table.NewRowInDefaultBody();
			row.NewCell("IterationBucket-Left").AddControl(BuildLeftSide());
			row.NewCell("IterationBucket-Right").AddControl(BuildRightSide());
			table.Render(writer);
		}

		private V1Div BuildRightSide() {
			// Suffixing the renderer ID gives each side its own element id; the left cell gets
			// ID+"Left" in FillLeftCell.
			var table = new GridTable("nextbucket"){ID=ID+"Right"};
			BuildRightTitleBar(table);
			GridRow row = table.NewRowInDefaultBody("top");
			GridCell cell = row.NewCell("top");
			// The top cell spans three columns and holds a nested header table with the left and
			// right cells.
			cell.Attributes.Add("colspan", "3");
			GridTable header = new GridTable("header");
			cell.AddControl(header);
			GridRow toprow = header.NewRowInDefaultBody();
			GridCell leftcell = toprow.NewCell("left");
			GridCell rightcell = toprow.NewCell("right");
			GridRow bodyrow = table.NewRowInDefaultBody("body");
			GridCell datacell = bodyrow.NewCell("data");
			if(Controller.NextIterationExists) {
				var info = Controller.NextIterationInfo;
				// The asset and type tokens plus the drag handlers make this table a drop target
				// tied to the next iteration.
				table.Attributes.Add("_v1_asset", info.Oid.Token);
				table.Attributes.Add("_v1_type", info.Oid.AssetType.Token);
				ScriptSite.Uses("V1.Gadgets.Grid");
				table.Attributes.Add("dragtarget", "V1.Gadgets.Grid.DragTargetOn(this,drag)");
				table.Attributes.Add("ondragdrop", "V1.Gadgets.Grid.DragDrop(this, drag)");
				leftcell.AddControl(_assetIconService.GetAssetIcon("Timebox"));
				leftcell.AddControl(_textLinkBuilder.CreateReadOnlyControl(info.Oid, info.Name, false));
				leftcell.AddClass("next");
				rightcell.AddControl("&nbsp;");
				IRenderable tip;
				IRenderable container;
				// A tip div is added only for a non-empty DragTip; otherwise an empty container
				// fills the data cell.
				if(!String.IsNullOrEmpty(info.DragTip)) {
					tip = new V1Div("tip") {info.DragTip};
					container = tip;
				} else {
					container = new V1Container();
				}
				datacell.AddControl(container);
			} else {
				leftcell.AddControl("&nbsp;");
				rightcell.AddControl("&nbsp;");
				bodyrow.AddClass("create");
				// With no next iteration, the body row is marked create and holds the quick-add
				// button.
				datacell.AddControl(CreateAddLink(Controller.CreateInfo, Controller.ScheduleContext));
			}
			return new V1Div("section-body"){table};
		}

		private void BuildRightTitleBar(GridTable table) {
			var row = table.NewRowInDefaultBody("titlebar");
			row.NewCell("title").AddControl(Controller.RightTitle);
		}

		private V1Div BuildLeftSide() {
			var table = new GridTable("left");
			GridRow row = table.NewRowInDefaultBody("m");
			GridCell cell = row.NewCell("c");
			FillLeftCell(cell, Controller.ActionInfo);
			return new V1Div("section-body"){table};
		}

		private void FillLeftCell(GridCell leftCell, ActionInfo action) {
			leftCell.ID = ID+"Left";
			if (!String.IsNullOrEmpty(action.Message))
				leftCell.AddControl(new V1Div("message") {HttpUtility.HtmlEncode(action.Message)});
			// Only these two actions get a button; any other action leaves just the optional
			// message.
			if(action.Action==IterationBucketAction.RollForward || action.Action==IterationBucketAction.CloseCurrent) {
				// Enabled follows IsCloseValid, and each click handler checks IsEnabled before
				// acting.
				var button = new FlexibleButton(action.ButtonText, ButtonClass.ButtonType.confirm) {Enabled = action.IsCloseValid};
				button.AddAttribute("_v1_asset_current", action.CurrentIterationToken);
				ScriptSite.Uses("V1.Html.Button");
				if(action.Action==IterationBucketAction.RollForward) {
					// The href carries both the current and next iteration tokens as currentId and
					// nextId route values for the Timebox Rollover action.
					button.AddAttribute("href", _urlHelper.Action("Rollover", "Timebox", new {currentId=action.CurrentIterationToken, nextId=action.NextIterationToken}));
					button.OnClick = "if(V1.Html.Button.IsEnabled(this))V1Next.Gadgets.IterationBucket.RollOver(this, event)";
					button.AddAttribute("_v1_asset_next", action.NextIterationToken);
				} else { //Close current
					// Closing needs only the current iteration token, passed as id to the Timebox
					// Close action.
					button.AddAttribute("href", _urlHelper.Action("Close", "Timebox", new {id=action.CurrentIterationToken}));
					button.OnClick = "if(V1.Html.Button.IsEnabled(this))V1Next.Gadgets.IterationBucket.CloseCurrent(this, event)";
				}
				leftCell.AddClass("action");
				leftCell.AddControl(button);
			}
			return;
		}

		private IRenderable CreateAddLink(MetaControllers.CreateInfo create, string scheduleContext) {
			// Passes the localized timebox name and the cancel and confirm CSS class names to the
			// client script as one dictionary.
			var t = new Dictionary<string, string> {
				{"timebox", Locator.Resolve<ILocalizer>().Resolve("Timebox")},
				{"cancelClass", ButtonClass.ButtonType.cancel.ClassName},
				{"confirmClass", ButtonClass.ButtonType.confirm.ClassName}
			};
			ScriptSite.Uses("V1.Html.Button");
			ScriptSite.Uses("V1.MenuItems");
            var btn = new FlexibleButton(create.ButtonText, ButtonClass.ButtonType.create)
            {
                OnClick = Web.ScriptSite.FormatScript("if(V1.Html.Button.IsEnabled(this))V1Next.Gadgets.TimeboxBucket.QuickAddTimebox($(this).closestAttr('gref'),#,#,#)", scheduleContext, create.Path, t),
                Enabled = create.IsValid
            };
            return btn;
		}
	}
}
