/*
 * Builds a goals-grid menu with two actions: an inline add of a new row for a given asset type,
 * and a popup for adding a goal. The menu passes its settings object to Inject, and each action's
 * constructor takes that same settings type. Each constructor copies CanEdit into Enabled and
 * attaches a data attribute to the rendered element through ModifyElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.Mvc;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.ActionMenus {
	/// <summary>
	/// Carries what the two actions read. GadgetPath and AssetTypeToken build the inline-add URL,
	/// GadgetID and Bubble feed the goal popup, and CanEdit sets Enabled on both.
	/// </summary>
	public class AddAssetsToGridActionMenuSettings  {
		public string GadgetID { get; set; }
		public string GadgetPath { get; set; }
		public string AssetTypeToken { get; set; }
		public string Bubble { get; set; }
		public bool CanEdit { get; set; }
    }
	public class AddAssetsToGoalsGridActionMenu : MultiActionMenu {
		public AddAssetsToGoalsGridActionMenu(AddAssetsToGridActionMenuSettings settings)
			: base(ActionItemTypes) {
			Inject(settings);
		}
		private static readonly IEnumerable<Type> ActionItemTypes = new[] {
			typeof (AddAssetInlineToGridAction),
			typeof (GoalNewAction),
		};
	}
    public class AddAssetInlineToGridAction : MutateableActionItem {
		private readonly string _assetTypeToken;
		public AddAssetInlineToGridAction(AddAssetsToGridActionMenuSettings settings) {
			{
				_assetTypeToken = settings.AssetTypeToken;
				Enabled = settings.CanEdit;
			}

			// The add URL is resolved once, from three parameters: the gadget path, Level fixed at
			// "0", and the asset type token. It is exposed only through the data-add-url
			// attribute, while Href stays the fixed "inlineadd:".
			IDictionary extraParameters = new ListDictionary();
			extraParameters["gadget"] = settings.GadgetPath;
			extraParameters["Level"] = "0";
			extraParameters["NewRowForAssetType"] = _assetTypeToken;
			var url = Locator.Resolve<IUrlResolver>().GadgetPath(extraParameters);
			ModifyElement(el => el.Attributes.Add("data-add-url", url));
		}

		public override bool Visible { get { return true; } }
		public override bool Enabled { get; }

		public override string Href {
			get { return "inlineadd:"; }
		}

		public override string Tag {
			// The tag is a fixed prefix, a space and the token; for the token Story it is
			// "Quick'Link'Add Story".
			get { return "Quick'Link'Add " + _assetTypeToken; }
		}
	}
	public class GoalNewAction : MutateableActionItem {
		private readonly V1Url _href;
		public GoalNewAction(AddAssetsToGridActionMenuSettings settings) {
			// The popup path is fixed; only the RefreshGadget parameter varies, taken from
			// GadgetID.
			_href = new V1Url("popup:Gadgets/ProductPlanning/Goals/GoalList/QuickAddControl");
			_href.SetParameter("RefreshGadget", settings.GadgetID);
			Enabled = settings.CanEdit;
			ModifyElement(el => el.Attributes.Add("data-bubble", settings.Bubble));
		}

		public override bool Visible { get { return true; } }
		public override bool Enabled { get; }
		public override string Href {
			get { return _href.ToString(); }
		}
		public override string Tag {
			get { return "Link'Add Goal"; }
		}
	}
}
