/*
 * Declares internal interfaces that expose add and remove calls for both sides of entity
 * relations, and change events for members that serve as index keys. Each relation shows up on
 * both ends: IGadget adds portals while IGadgetPortal adds gadgets, and IReportCategory adds
 * overviews while IReportOverview adds categories. IMenu and IColumnedMenu pair the column and
 * footer links in the same way.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.UIMeta.Implementation;
using ElviRa.Web.MetaRender;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta.Implementation
{
	interface IColumnedMenu
	{
		void AddToColumns(Menu value);
		void RemoveFromColumns(Menu value);
		void AddToFooter(Menu value);
		void RemoveFromFooter(Menu value);
	}

	interface IEventDefinitionMapping
	{
		event KeyChange<IEventDefinition> EventDefinitionChange;
	}

	interface IGadget
	{
		void AddToPortals(GadgetPortal value);
		void RemoveFromPortals(GadgetPortal value);
	}

	interface IGadgetPortal
	{
		void AddToGadgets(Gadget value);
		void RemoveFromGadgets(Gadget value);
		void AddToLayouts(GadgetPortalLayout value);
		void RemoveFromLayouts(GadgetPortalLayout value);
	}

	interface IGadgetPortalLayout
	{
		void AddToPortals(GadgetPortal value);
		void RemoveFromPortals(GadgetPortal value);
	}

	interface IMenu
	{
		void AddToItems(MenuItem value);
		void RemoveFromItems(MenuItem value);
		void AddToParentColumnedMenu(ColumnedMenu value);
		void RemoveFromParentColumnedMenu(ColumnedMenu value);
		void AddToFooterParent(ColumnedMenu value);
		void RemoveFromFooterParent(ColumnedMenu value);
	}

	/// <summary>
	/// Unlike the other interfaces here, it extends the public MenuItem interface, so every
	/// IMenuItem is also a MenuItem.
	/// </summary>
	interface IMenuItem : MenuItem
	{
		void AddToParentMenu(Menu value);
		void RemoveFromParentMenu(Menu value);
	}

	interface IPageClicks
	{
		event KeyChange<String> PageIDChange;
	}

	interface IReportCategory
	{
		void AddToOverviews(ReportOverview value);
		void RemoveFromOverviews(ReportOverview value);
	}

	interface IReportOverview
	{
		void AddToCategories(ReportCategory value);
		void RemoveFromCategories(ReportCategory value);
	}

	interface IRequestParameter
	{
		event KeyChange<String> KeyChange;
	}
}
