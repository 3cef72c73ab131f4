/*
 * Renders a wrapper table whose single cell holds an inner table with one row per attribute chosen
 * by the Options2 token. Each row hosts a child widget built from the Grids setting named after
 * that attribute. The option list is computed lazily and filtered by visibility. Nothing renders
 * when that list is empty or the EnabledPredicate fails, and the tables and child widgets are
 * created inside RenderChildren on each render. GetMultiValuePaths exposes the Grids profile paths
 * of the visible options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using ElviRa.Profile;
using ElviRa.Web.Controls;
using ElviRa.Web.Predicates;
using ElviRa.Web.Visibility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web
{
    public class MultiValueRepeater : Widget
    {
    	private IEnumerable<IAttributeDefinition> _Options;
        private GridTable _MainTable;
        private GridTable _InnerTable;

    	public bool Enabled
    	{
			get
			{
				var dict = new PredicateArguments()
					{
						Source = this,
						Asset = ContextAsset
					};
				return Predicate.EvaluateToken(Config["EnabledPredicate"].Value, dict);
			}
    	}

    	private string GetToken(string name)
    	{
    		return Config[name].Value;
    	}

    	private string OptionsToken
        {
            get { return GetToken("Options2"); }
        }

        private IEnumerable<IAttributeDefinition> Options
        {
            get
            {
                if (_Options == null)
                {
                    // Only the query is cached: Where is deferred, so each enumeration of Options
                    // re-runs IsVisible against the same ambit.
                    _Options = LoadOptions();
                }
                return _Options;
            }
        }

        private IEnumerable<IAttributeDefinition> LoadOptions()
        {
            Asset asset = ContextAsset;

            // Create an asset just to check visibility if there's no asset in context
            if (asset == null)
            {
                asset = new StandardAsset(AssetType);
            }

            var ambit = new AssetAmbit(asset);
            var options = new AttributeSelection(OptionsToken, Global.MetaModel);

			return options.Where(attribdef => attribdef.IsVisible(ambit));
        }

        private GridTable InnerTable
        {
            get { return _InnerTable; }
            set { _InnerTable = value; }
        }

        private void PopulateTable()
        {
            AddBodyRows();
        }

    	private void AddBodyRows()
        {
            // Profiles not marked expanded wait here and get rows after every expanded one,
            // keeping Options order within each group. For example, options A (collapsed), B
            // (expanded) and C (collapsed) yield rows B, A, C.
            var deferredExpandedRenderList = new List<IProfile>();
        
        	IProfile grids = Config["Grids"];

			foreach (IAttributeDefinition attributeDefinition in Options)
            {
				string configName = Helper.CleanStringToAsciiAlphNum(attributeDefinition.Token);
				// Two tokens that clean to the same name share one Grids profile.
				IProfile p = grids[configName];
                
                // Options without a configured grid produce no row.
                if (p.Value != null)
                { 
                	// Set before the child widget is created, so the profile handed to it carries
                	// the attribute token.
                	p["SourceAttributeDefinition"].Value = attributeDefinition.Token;
					string visibleIf = p["VisibleIf"].Value;
					if (!string.IsNullOrEmpty(visibleIf))
					{
						var dict = new PredicateArguments();
						dict.Source = this;
						dict.Asset = ContextAsset;
						if (!Predicate.EvaluateToken(visibleIf, dict)) continue;
					}
						
                    // Non-expanded items must below all expanded items (displayed last).
                    bool isExpanded = Helper.ProfileBool(p, "Expander/IsExpanded", false);

                    if (!isExpanded)
                    {
                        deferredExpandedRenderList.Add(p);
                        continue;
                    }

                	GridRow row = InnerTable.NewRowInDefaultBody();
					GridCell cell = row.NewCell("content");
					cell.Attributes.Add("colspan", "3");

                    Widget w = CreateChildWidget(p);
                    
					if (w != null)
					{
						// The widget joins this control's Controls as well as the cell.
						Controls.Add(w);
						cell.AddControl(w);
					}
				}
			}

            foreach (IProfile p in deferredExpandedRenderList)
            {
                GridRow row = InnerTable.NewRowInDefaultBody();
                GridCell cell = row.NewCell("content");
                cell.Attributes.Add("colspan", "3");

                Widget w = CreateChildWidget(p);
                
                if (w != null)
                {
                    Controls.Add(w);
                    cell.AddControl(w);
                }
            }
        }
           
        private Widget CreateChildWidget(IProfile p)
        {
            // Create the child widgets
            return Widget.CreateWidget(p, this, ContextAsset);
        }
    
    		/// <summary>
    		/// Gets the profile paths of the multi-value fields that are to be shown.
    		/// </summary>
    		public IEnumerable<string> GetMultiValuePaths()
    		{
    			// Unlike AddBodyRows, this keeps entries whose Grids profile has no value or whose
    			// VisibleIf fails, and it re-checks visibility against an ambit of ContextAsset
    			// alone.
    			IProfile grids = Config["Grids"];

    			var paths = new List<string>();
    			var ambit = new AssetAmbit(ContextAsset);

    			foreach (IAttributeDefinition attributeDefinition in Options)
    			{
    				if (attributeDefinition.IsVisible(ambit)) {
    					string configName = Helper.CleanStringToAsciiAlphNum(attributeDefinition.Token);
    					IProfile p = grids[configName];
    					paths.Add(p.Path);
    				}
    			}

    			return paths;
    		}

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            bool isOptionsEmpty = Options.IsEmpty();
            // Nothing, not even the wrapper table, is written when no option is visible or
            // EnabledPredicate evaluates false.
            if (isOptionsEmpty || !this.Enabled) return;

            InnerTable = new GridTable();
        	InnerTable.AddClass("DetailPageSection");
            InnerTable.Attributes.Add("cellspacing", "0");
            InnerTable.Attributes.Add("cellpadding", "0");

            // The wrapper table's ID and the row's _v1_colrow attribute both carry this control's
            // UniqueID.
            _MainTable = new GridTable { ID = UniqueID };
        	_MainTable.Attributes.Add("class", "DetailPageWrapper");
            
            GridRow rowInner = _MainTable.NewRowInDefaultBody();
            GridCell cellInner = rowInner.NewCell("content");
			rowInner.Attributes.Add("_v1_colrow", UniqueID);
            cellInner.AddControl(InnerTable);
            // Runs after InnerTable is assigned, because AddBodyRows adds its rows to it.
            PopulateTable();
            writer.WriteLine(String.Empty);
            _MainTable.Render(writer);
        }
    }
}
