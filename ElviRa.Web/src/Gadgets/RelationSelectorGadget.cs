/*
 * Renders a two-row div: a title row with a localized heading and an AddLinkGadget quick-add
 * control, and a scrollable content row with a table of target-type assets whose rows carry the
 * HTML attributes that client drag-and-drop script reads to treat them as drop targets. The table
 * comes from a single query on the target asset type. That query is filtered by the valid-values
 * filter of the configured relation attribute and selects the attributes of both the single Column
 * setting and the layout columns. The columns, column selection, target type and bubble list are
 * built from Settings on first access and cached in fields, while RelationAttribute is looked up
 * again on every read. Building the element also calls RegisterSync and AnnounceSync on the
 * configured sync channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// <para>Display a list of items that may be dragged onto another gadget to add
	/// that item into the other gadget.</para> <para>Items that are already
	/// members of the other gadget can then be displayed.</para>
	/// </summary>
	[Settings(typeof(RelationSelectorSettings))]
	public class RelationSelectorGadget : Gadget
	{
		protected override ICompositeRenderable TopLevelElement
		{
			// Each read builds a new element tree and runs the query again; no result is cached at
			// this level.
			get { return CreateList(); }
		}
		
		/// <summary>
		/// A strongly typed alias of the same property from the base class
		/// </summary>
		protected IRelationSelectorSettings Settings
		{
			get { return (IRelationSelectorSettings) base.Settings; }
		}

		private IColumnManagerColumn _column;

		private IColumnManagerColumn Column
		{
			// Looked up once and cached; it is only used in GetResults to add its attribute
			// selection to the query.
			get { return _column ?? (_column = Global.ColumnManager.GetColumn(Settings.Column)); }
		}

		private ColumnSelection _columnselection;
		private IAssetType _targetType;
		private AssetTypeSelection _columnassettpes;
		private IList<IColumnManagerColumn> _columns;
		private IList<Oid> _bubblelistarray;

		private AssetTypeSelection ColumnAssetTypes
		{
			get
			{
				return _columnassettpes ?? (_columnassettpes = new AssetTypeSelection(Settings.Layout.AssetTypes, Global.MetaModel));
			}
		}

		private ColumnSelection ColumnSelection
		{
			get
			{
				// Built once with one term per entry of Columns, in the same order, so
				// ColumnSelection[i] always pairs with Columns[i]; CreateAssetRow and the icon
				// lookup at index i - 1 depend on that pairing.
				if (_columnselection == null)
				{
					_columnselection = new ColumnSelection();
					for (int i = 0; i < Columns.Count; ++i)
					{
						_columnselection.Add(Columns[i][ColumnAssetTypes]);
					}
				}
				return _columnselection;
			}
		}

		private IList<IColumnManagerColumn> Columns
		{
			get { return _columns ?? (_columns = Global.ColumnManager.CreateColumnList(Settings.Layout.Columns.Value)); }
		}

		private IAssetType TargetType
		{
			get { return _targetType ?? (_targetType = Global.MetaModel.GetAssetType(Settings.TargetType)); }
		}

		private string FilterToken
		{
			get { return RelationAttribute.ValidValuesFilter; }
		}

		private IAttributeDefinition RelationAttribute
		{
			get { return Global.MetaModel.GetAttributeDefinition(Settings.ValidValuesAttribute); }
		}

		private ICompositeRenderable CreateList()
		{
			// SetParameters runs before any child element is built.
			SetParameters();
			// These top level divs represent the two rows (title, content).
			var div = new V1Div("list-wrapper") { CreateTitleRow(), CreateContentRow() };
			AddStandardAttributes(div);

			RegisterSync(Settings.SyncChannel);
			AnnounceSync(Settings.SyncChannel);

			return div;
		}

		private V1Div CreateContentRow()
		{
			var content = new V1Div("content") { CreateResultsTable() };
			
			EnableScrollDrag(content);
			return content;
		}

		private GridTable CreateResultsTable()
		{
			// This table is contained in the content row. (inner class is odd
			// since must be children of outer class.
			var table =  new GridTable("inner");

			table.Attributes.Add("ondragdrop", "V1Next.Gadgets.RelationSelector.OnDragDrop(this, drag)");

			var result = GetResults();
			// The row index and the full asset list are passed on so each cell's CellArguments
			// knows the asset's position in the result.
			result.Assets.ForEach((asset, index) => AddRow(table, result.Assets, asset, index, result));
			return table;
		}

		private void EnableScrollDrag(V1ControlRenderer element)
		{
			ScriptSite.Uses("V1.Html");
			ScriptSite.Uses("V1.Html.Drag");
			// The content div's ID is added to a client-side script array whose template calls the
			// drag library's scroller registration for it.
			ScriptSite.RegisterArray("_relationselectordrags", element.ID, "V1.Html.Drag.RegisterScroller(#)");
		}

		private V1Div CreateTitleRow()
		{
			// This title row has all of the elements in the title row attached.
			var container = new V1Div("title-section");
			container.AddControl(new V1H1("header") { Global.Loc.Resolve(Settings.Title) });
			container.AddControl(CreateQuickAdd(Settings.QuickAddControl));
			return container;
		}

		private Gadget CreateQuickAdd(IAddLinkSettings linkSettings)
		{
			// The bubble list is attached only when the created gadget really is an AddLinkGadget;
			// the gadget is returned either way.
			var gadget = Gadget.Create(typeof (AddLinkGadget), linkSettings, null);
			if (gadget is AddLinkGadget)
			{
				((AddLinkGadget) gadget).BubbleList = BubbleList;
			}
			return gadget;
		}

		private IList<Oid> BubbleList
		{
			get
			{
				// Filled once. Each resolver's loaded value is converted to a string; a value of
				// "-" contributes nothing, and any other value is coerced to an Oid array whose
				// null Oids are dropped.
				if (_bubblelistarray == null)
				{
					_bubblelistarray = new List<Oid>();
					foreach (string resolverName in Settings.BubbleResolvers)
					{
						var filterResolver = Global.FilterMeta.GetResolver(resolverName);
						var v = Helper.Convert(filterResolver.LoadValue());
						if (v != "-")
						{
							var oids = (Oid[]) Helper.Coerce(Helper.CoerceType.OidCollection, null, v);
							foreach (var oid in oids)
							{
								if (!oid.IsNull) _bubblelistarray.Add(oid);
							}
						}
					}
				}
				return _bubblelistarray;
			}
		}

		private void AddRow(GridTable table, AssetList assetList, Asset asset, int index, QueryResult result)
		{
			var row = CreateAssetRow(assetList, asset, index, result);
			table.AddRowToDefaultBody(row);
			// Attributes are added after the row is placed in the table; the asset's Oid token is
			// written three times, as key, asset and _oid.
			row.Attributes.Add("dragtarget", "V1Next.Gadgets.RelationSelector.DragTargetOn(this,drag)");
			row.Attributes.Add("_v1_dropaction", "child");
			row.Attributes.Add("_v1_key", asset.Oid.Token);
			row.Attributes.Add("_v1_asset", asset.Oid.Token);
			row.Attributes.Add("_v1_type", asset.AssetType.Token);
			row.Attributes.Add("_v1_rank", "-1");
			row.Attributes.Add("_v1_drag_zone", "4");
			row.Attributes.Add("_v1_dragable", "0");
			row.Attributes.Add("_v1_dropable", "1");
			row.Attributes.Add("_oid", asset.Oid.Token);
			row.Attributes.Add("parms", GetRowParms(asset));
		}

		private string GetRowParms(Asset asset)
		{
			IDictionary dict = new System.Collections.Specialized.ListDictionary();
			// Split on commas with no trimming, so "Story,Defect" gives two entries and a space
			// after a comma stays in the next entry.
			dict["AssetTypes"] = Settings.SourceTypes.Split(new char[] {','});
			dict["Oid"] = asset.Oid.Token;
			dict["_v1_type"] = asset.AssetType.Token;
			return Json.Serialize(dict);
		}

		private GridRow CreateAssetRow(AssetList assetList, Asset asset, int index, QueryResult result)
		{
			var row = new GridRow();

			var ambit = new AssetAmbit(asset);

			for (int i = 0; i < Columns.Count; i++)
			{
				var col = Columns[i];
				// A column is skipped, with no cell at all, when either the column or its term is
				// hidden for this asset.
				if (!col.IsVisible(ambit))
				{
					continue;
				}
				var ctb = ColumnSelection[i];
				if (!ctb.IsVisible(ambit))
				{
					continue;
				}

				var args = CreateCellArguments(assetList, asset, index, col, result.Query);

				// With an icon column first, it gets no cell of its own; its icon is instead
				// prepended to the second column's cell, so a layout of Icon, Name, Status renders
				// two cells, the first holding icon then name.
				if (i == 0 && ColumnSelection.IsIconColumn(ctb))
				{
					// Don't display the first column if it is the icon column.
					continue;
				}

				// The cell is created before the per-type visibility check so the row keeps one
				// cell per shown column even when this asset type hides it.
				var cell = row.NewCell("gg");

				// Still add a cell even if the column doesn't apply -- some browsers treat empty columns badly.
				if (!col[asset.AssetType].IsVisible(ambit))
				{
					cell.Text = "&nbsp;";
				}
				else
				{
					if(i == 1)
					{
						IRenderable icon;
						if(ColumnSelection.TryGetIconControl(ColumnSelection[i - 1], args, out icon))
							cell.AddControl(icon, "&nbsp;");
					}

					// Columns whose term's asset types don't relate to this asset's type get a
					// blank cell instead of contents.
					if (!ctb.AssetTypes.IncludesAncestorOrDescendantOf(asset.AssetType))
					{
						cell.Text = "&nbsp;";
					}
					else
					{
						LoadCellContents(cell, ctb, args);
					}
					JustifyCell(cell, col);
				}
			}
			return row;
		}

		private CellArguments CreateCellArguments(AssetList assets, Asset asset, int index, IColumnManagerColumn column, IQuery2 query)
		{
			var args = new CellArguments(assets, asset, index)
			       	{
			       		RowKey = asset.Oid.Token,
						ControlMode = (IsEditable(column) ? ControlMode.Edit : ControlMode.View),
			       		Gadget = this,
			       		Query = query,
			       		IsSorted = false
			       	};
			args.Context.Add(Global.Services.LoggedIn);
			return args;
		}

		private bool IsEditable(IColumnManagerColumn column)
		{
			// Never-editable wins over always-editable; otherwise the layout's Editable setting
			// must parse to a true bit, and an unset value counts as not editable.
			if (column.IsNeverEditable)
			{
				return false;
			}
			if (column.IsAlwaysEditable)
			{
				return true;
			}
			DB.Bit editable = new DB.Bit(Settings.Layout.Columns[column.Name].Editable);
			return editable.HasValueAndIsTrue;
		}

		private void LoadCellContents(GridCell cell, ColumnTerm ctb, CellArguments args)
		{
			try
			{
				// A failing column renders its exception inside the cell so the rest of the row
				// and table still render.
				cell.AddControl(ctb.GetCellContents(args));
			}
			catch (Exception ex)
			{
				cell.AddControl(GetExceptionRenderer(ex));
			}
		}

		private static void JustifyCell(GridCell cell, IColumnManagerColumn column)
		{
			switch (column.Justify)
			{
				case ColumnManager.JustifyOption.Right:
				case ColumnManager.JustifyOption.Center:
					// Only Right and Center add an align attribute, using the lowercased enum
					// name, such as "right"; other options leave the cell's default alignment.
					cell.Attributes.Add("align", column.Justify.ToString().ToLowerInvariant());
					break;
			}
		}

		private QueryResult GetResults()
		{
			IQuery2 query = new Query2(TargetType);
			// The query selects the attributes of the single Column setting and of the layout
			// columns shown in the rows.
			query.Selection.FromToken(Column.Selection.GetAttributeSelection().Token, Global.MetaModel);
			query.Selection.Add(ColumnSelection.GetAttributeSelection());
			query.Filter.FromToken(FilterToken, Global.MetaModel);
			// Results are sorted first by the target type's default order attribute.
			query.OrderBy = query.OrderBy.MajorSort(TargetType.DefaultOrderByAttribute);
			return Global.ServicesFrontEnd.Retrieve(query);
		}
	}
}
