using System;
using System.Linq;
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.EventTracing;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// <para>This gadget produces that table that appears on the project status pages to summarize key
	/// metrics. It is unusual because it takes multiple queries unlike most gadgets which are limited to
	/// one query.</para> 
	/// </summary>
	[Settings(typeof(SummaryTableSettings))]
	public class SummaryTableGadget : BaseGadget
	{
		/// <summary>
		/// A strongly typed alias of the same property from the base class
		/// </summary>
		protected ISummaryTableSettings Settings
		{
			// The cast assumes the Settings attribute on this class supplies SummaryTableSettings;
			// any other settings object throws InvalidCastException here.
			get { return (ISummaryTableSettings)base.Settings; }
		}

		internal override IRenderable InternalTopLevelElement
		{
			get { return CreateTimeboxSummaryTable(); }
		}

		protected override IRenderable CreateFooter()
		{
			var table = new GridTable("footer");
			var row = table.NewRowInDefaultBody();
			var cell = row.NewCell("l");
			cell = row.NewCell("foot");
			cell = row.NewCell("c");
			cell = row.NewCell("r");
			return table;
		}

		internal override void ModifyTitleBar(TitleBar titlebar)
		{
			if(Settings.Title != null)
			{
				titlebar.Title = Global.Loc.Resolve(Settings.Title);
			}
			AttachTitlebarLinks(titlebar, Settings.TitleLinks);
			titlebar.AddClass("summary");
			base.ModifyTitleBar(titlebar);
		}

		/// <summary>
		/// This creates the table, providing the basic HTML building blocks.
		/// </summary>
		/// <returns>An HTML table.</returns>
		private V1Div CreateTimeboxSummaryTable()
		{
			var tbl = new GridTable();
			tbl.AddClass("summary-table");

			var row = tbl.NewRowInDefaultBody();
			row.AddClass("summary-table-header");

			var cell = row.NewCell();
			cell.AddControl("&nbsp;");
			cell.AddClass("borderTop");
			cell.AddClass("borderLeft"); // First cell has a left border

			// An empty Panes.Value selects the first pane's columns for the header; otherwise
			// Value names the pane whose columns head the table. First() throws if there are no
			// panes.
			var paneSettings = string.IsNullOrEmpty(Settings.Panes.Value)
				? Settings.Panes.First()
				: Settings.Panes[Settings.Panes.Value];
			var columnSelection = new ColumnSelection(paneSettings.Query.ColumnSelectionToken);

			// Header cells follow the chosen pane only, so every pane's rows are expected to share
			// that pane's column layout or the grid misaligns.
			for (int columnindex = 0; columnindex < columnSelection.Count; columnindex++)
			{
				ColumnTerm ctb = columnSelection[columnindex];
				if (ctb.IsVisible(Ambit.Global)) 
				{
					cell = row.NewCell();
					cell.AddControl(Global.Loc.Resolve(ctb.Title));
					if (ctb.Justification == Justification.Center)
					{
						cell.AddClass("center");
					}
					else if (ctb.Justification == Justification.Right)
					{
						cell.AddClass("right");
					}
					cell.AddClass("borderTop"); // Top cells have a top border

					// The right border tests the last column index, not the last visible one, so a
					// hidden final column leaves the header without a right border.
					if (columnindex == columnSelection.Count - 1)
					{
						cell.AddClass("borderRight"); // Last top cell has a right border
					}
				}
			}
			
			foreach (var ps in Settings.Panes)
			{
				CreateRow(tbl, ps);
			}

			return new V1Div("section-body") { tbl };
		}

		/// <summary>
		/// This creates a single row.
		/// </summary>
		/// <param name="table">The HTML table element that will hold this row.</param>
		/// <param name="ps">The DotNot node that defines the query, display, and other parameters for this row.</param>
		private void CreateRow(GridTable table, IPaneSettings ps)
		{
			var displayColumnSelection = new ColumnSelection(ps.Query.ColumnSelectionToken);
			var querySelection = displayColumnSelection.GetAttributeSelection();
			// The display columns are turned into an attribute selection so the query fetches
			// exactly the attributes the cells will render.
			var query = QuerySettingsBuilder.BuildQuery(ps.Query, QuerySettingsBuilder.Reason.FullQuery, querySelection,null);
			if(null == query)
			{
				// Null query can happen if there is an error in the token
				// No empty row will be added.
				return;
			}
			if (ps.Query.PagingToken != null)
			{
				query.Paging = new Paging(ps.Query.PagingToken);
			}

			var result = Global.ServicesFrontEnd.Retrieve(query);
			string label = ps.Value;

			// If Value isn't set, Just put in non-breaking space.
			if (label == null || label == string.Empty)
			{
				label = "&nbsp;";
			}
			else
			{
				label = Global.Loc.Resolve(label) + ":";
			}

			// DrawBottomBorder is a string; a non-null value other than "True" or "False" makes
			// bool.Parse throw and aborts the whole table.
			bool drawBottomBorder = ((ps.DrawBottomBorder != null) && (bool.Parse(ps.DrawBottomBorder)));
			for (int assetIndex = 0; assetIndex < result.Assets.Count; ++assetIndex)
			{
				var asset = result.Assets[assetIndex];
				// With drawBottomBorder set, every row of this pane gets a bottom border, not just
				// its last asset.
				bool lastassetInSet = (assetIndex == result.Assets.Count - 1) || drawBottomBorder;

				GridRow gr = table.NewRowInDefaultBody(); 
				if (ps.RowClass != null)
				{
					gr.AddClass(ps.RowClass);
				}

				GridCell cell = gr.NewCell();
				cell.AddControl(label);
				cell.AddClass("AttributeLabel");
				cell.AddClass("borderLeft"); // First cell (label) always has border

				if (lastassetInSet)
				{
					cell.AddClass("borderBottom");
				}
				
				CellArguments cargs = new CellArguments(result.Assets, asset, assetIndex);
				cargs.Gadget = this;
				AssetAmbit ambit = new AssetAmbit(asset);

				for(int i = 0; i < displayColumnSelection.Count; i++)
				{
					var ctb = displayColumnSelection[i];
					if (ctb.IsVisible(ambit)) 
					{
						cell = gr.NewCell();
						// A failing cell renders the exception in place so one bad value doesn't
						// lose the rest of the table.
						try
						{
							cell.AddControl(ctb.GetCellContents(cargs));
						}
						catch (Exception ex) 
						{
							cell.AddControl(GetExceptionRenderer(ex));
						}
						if (ctb.Justification == Justification.Center)
						{
							cell.AddClass("center");
						}
						else if (ctb.Justification == Justification.Right)
						{
							cell.AddClass("right");
						}
						if (lastassetInSet)
						{
							cell.AddClass("borderBottom"); // Cells in last assetInSet have a bottom border
						}
						// The label cell is always added first, so Cells.Count is at least one
						// here and this branch never applies.
						if (gr.Cells.Count == 0)
						{
							cell.AddClass("borderLeft"); // Cells based on first column have a left border
						}
						else if (i == displayColumnSelection.Count - 1)
						{
							cell.AddClass("borderRight");
						}
					}
				}
			}
		}

	}
}
