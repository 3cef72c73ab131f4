using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Controls {
    public class TrackingHistoryWidget : Widget {
		#region Private Properties

		/// <summary>
		/// Created in InternalCreateChildControls; every other method reads it through MainTable
		/// and assumes it is already set.
		/// </summary>
		private GridTable _MainTable;
        private GridTable MainTable { get { return _MainTable; } }

        #endregion

		#region Protected Methods

		/// <summary>
		/// The table must exist before RebuildTable runs, because RebuildTable starts with
		/// MainTable.Clear() and a null table would throw.
		/// </summary>
		protected override void InternalCreateChildControls() {
            _MainTable = new GridTable();
            MainTable.Attributes.Add("class", "TrackingHistory border");

            RebuildTable();
            base.InternalCreateChildControls();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clears both the table and this widget's Controls before refilling, so calling it again
        /// yields one header and one set of body rows rather than duplicates.
        /// </summary>
        private void RebuildTable() {
            MainTable.Clear();
            this.Controls.Clear();
            AddHeaderRow();
            AddBodyRows();
        }

        private void AddHeaderRow() {
            GridRow row = new GridRow();
            MainTable.AddRowToDefaultBody(row);

            row.Attributes.Add("class", "DataGridHeader");
            GridCell cell = row.NewCell();
            cell.Text = Global.Loc.Resolve("ColumnHeading'ChangeDate");

            cell = row.NewCell();
            // The Scope, Timebox and Member headings come from the asset types' display names,
            // passed through the localizer, rather than fixed resource keys.
            cell.Text = Global.Loc.Resolve(this.Services.Meta.GetAssetType("Scope").DisplayName);

            cell = row.NewCell();
            cell.Text = Global.Loc.Resolve(this.Services.Meta.GetAssetType("Timebox").DisplayName);

            cell = row.NewCell();
            cell.Text = Global.Loc.Resolve(this.Services.Meta.GetAssetType("Member").DisplayName);

            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            cell.Text = Global.Loc.Resolve("ColumnHeading'Effort");

            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            cell.Text = Global.Loc.Resolve("ColumnHeading'Done");

            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            cell.Text = Global.Loc.Resolve("ColumnHeading'ToDo");
        }

        /// <summary>
        /// Load the history and actuals of the current context asset and order by the date
        /// and put the records in date buckets for display.
        /// </summary>
        private void AddBodyRows() {
            IAssetType assetType = ContextAsset.AssetType;
            IAssetType actualType = this.Services.Meta.GetAssetType("Actual");

            IAttributeDefinition historyToDoDef = assetType.GetAttributeDefinition("ToDo");

            //Actual.Value's Definition
            IAttributeDefinition actualEffortDef = actualType.GetAttributeDefinition("Value");
    
            //Actual.Date's Definition
            IAttributeDefinition actualDateDef = actualType.GetAttributeDefinition("Date");

            IAttributeDefinition historyDateDef = assetType.GetAttributeDefinition("ChangeDate");

            IAttributeDefinition historyScopeDef = assetType.GetAttributeDefinition("Scope");
            IAttributeDefinition actualScopeDef = actualType.GetAttributeDefinition("Scope");

            IAttributeDefinition historyTimeboxDef = assetType.GetAttributeDefinition("Timebox");
            IAttributeDefinition actualTimeboxDef = actualType.GetAttributeDefinition("Timebox");

            IAttributeDefinition historyMemberDef = assetType.GetAttributeDefinition("ChangedBy");
            IAttributeDefinition actualMemberDef = actualType.GetAttributeDefinition("Member");

            // Listed in alternating history/actual pairs. AddHistoryRow splits them by asset type
            // into history [Scope, Timebox, ChangedBy] and actual [Scope, Timebox, Member] and
            // pairs them by index. That gives the three middle columns under the Scope, Timebox
            // and Member headings.
            AttributeSelection historyExtraColumns = new AttributeSelection() { historyScopeDef, actualScopeDef, historyTimeboxDef, actualTimeboxDef, historyMemberDef, actualMemberDef };

            //Get History
            IAssetType historyAssetType = ContextAsset.AssetType;
            IQuery2 historyQuerry = new Query2(ContextAsset.Oid);
            historyQuerry.Selection.Add(historyAssetType.GetAttributeDefinition("ChangeDate"));
            historyQuerry.Selection.Add(historyAssetType.GetAttributeDefinition("ChangedBy"));
            historyQuerry.Selection.Add(historyAssetType.GetAttributeDefinition("ToDo"));
            historyQuerry.Selection.Add(historyAssetType.GetAttributeDefinition("Scope"));
            historyQuerry.Selection.Add(historyAssetType.GetAttributeDefinition("Timebox"));
            // The query starts from the context asset's Oid, and this filter on Key keeps the
            // results to the records sharing that asset's key.
            historyQuerry.Filter.Include(historyAssetType.GetAttributeDefinition("Key"), ContextAsset.Oid.Key);
            historyQuerry.OrderBy = historyQuerry.OrderBy.MajorSort(historyAssetType.GetAttributeDefinition("ChangeDate"), Order.Descending);

            QueryResult historyQueryResult = Global.ServicesFrontEnd.Retrieve(historyQuerry, ElviRa.Web.ServicesFrontEnd.RetrieveOptions.FlattenDefinitions |
                                                ElviRa.Web.ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys |
                                                ElviRa.Web.ServicesFrontEnd.RetrieveOptions.IgnoreAssetCache);

            //Get Actual Effort
            actualType = this.Services.Meta.GetAssetType("Actual");
            IQuery2 actualQuery = new Query2(actualType);
            actualQuery.Selection.Add(actualType.GetAttributeDefinition("Value"));
            actualQuery.Selection.Add(actualType.GetAttributeDefinition("Date"));
            actualQuery.Selection.Add(actualType.GetAttributeDefinition("Member"));
            actualQuery.Selection.Add(actualType.GetAttributeDefinition("Scope"));
            actualQuery.Selection.Add(actualType.GetAttributeDefinition("Timebox"));

            // Only Actual entries whose Workitem is the context asset are returned.
            actualQuery.Filter.Include(actualType.GetAttributeDefinition("Workitem"), ContextAsset.Oid);
            actualQuery.OrderBy = actualQuery.OrderBy.MajorSort(actualType.GetAttributeDefinition("Date"), Order.Descending);

            QueryResult actualQueryResult = Global.ServicesFrontEnd.Retrieve(actualQuery, ElviRa.Web.ServicesFrontEnd.RetrieveOptions.FlattenDefinitions |
                                                ElviRa.Web.ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys |
                                                ElviRa.Web.ServicesFrontEnd.RetrieveOptions.IgnoreAssetCache);


            //organize the metrics into buckets.
            SortedList<DateTime, AssetList> Items = new SortedList<DateTime, AssetList>();

            // Actuals and history records with exactly the same DateTime fall into one bucket.
            // Because the SortedList orders keys ascending, the descending sorts in both queries
            // do not decide the display order.
            foreach (Asset actual in actualQueryResult.Assets) {
                DateTime dateValue = (DateTime)actual.GetAttribute(actualDateDef).Value;
                AssetList bucket;
                if (!Items.TryGetValue(dateValue, out bucket)) {
                    Items.Add(dateValue, bucket = new AssetList());
                }
                bucket.Add(actual);
            }

            // History records are added after actuals, so in a shared bucket the actual comes
            // first in the AssetList.
            foreach (Asset history in historyQueryResult.Assets) {
                DateTime dateValue = (DateTime)history.GetAttribute(historyDateDef).Value;
                AssetList bucket;
                if (!Items.TryGetValue(dateValue, out bucket)) {
                    Items.Add(dateValue, bucket = new AssetList());
                }
                bucket.Add(history);
            }

            //Display

            double? done = null;
            double? todo = null;

			foreach(KeyValuePair<DateTime, AssetList> item in Items) {
                DateTime dateValue = item.Key;
                string dateTimeValue = (new DB.DateTime(dateValue)).ToString();

                // A midnight time-of-day is treated as a date-only stamp. Each asset in such a
                // bucket gets its own row. For example, two actuals dated on the same day at 00:00
                // produce two rows, each adding its own effort to Done. Buckets with a real time
                // are drawn as one combined row.
                if (dateValue.TimeOfDay == TimeSpan.Zero) {
                    AddHistoryRows(dateTimeValue, item.Value, assetType, actualEffortDef, historyToDoDef, ref done, ref todo, historyExtraColumns);
                } else {
                    AddHistoryRow(dateTimeValue, item.Value, assetType, actualEffortDef, historyToDoDef, ref done, ref todo, historyExtraColumns);
                }
            }
        }

        /// <summary>
        /// no extra data, just multiple rows with the same date/time
        /// </summary>
        private void AddHistoryRows(string dateTimeString, AssetList assets, IAssetType historyType, IAttributeDefinition actualEffortDef, IAttributeDefinition historyToDoDef, ref double? done, ref double? todo, AttributeSelection extracolumns) {

            foreach (Asset asset in assets) {
                AddHistoryRow(dateTimeString, new AssetList() { asset }, historyType, actualEffortDef, historyToDoDef, ref done, ref todo, extracolumns);
            }
        }

        /// <summary>
        /// Works with a collection of assets but is inteded for "two" at a time. An Actual and/or History object.
        /// </summary>
        private void AddHistoryRow(string dateTimeString, AssetList assets, IAssetType historyType, IAttributeDefinition actualEffortDef, IAttributeDefinition historyToDoDef, ref double? done, ref double? todo, AttributeSelection extracolumns) {

            double? actualEffortVal = null;

            // Each call adds exactly one body row, whatever the number of assets passed in.
            GridRow row = this.MainTable.NewRowInDefaultBody("gg");

            GridCell cell = new GridCell();
            row.AddCell(cell);
            cell.Text = dateTimeString;

            Asset actualAsset = null;
            Asset historyAsset = null;

            // actualAsset and historyAsset are reset on each pass, so after the loop only the last
            // asset in the list is left in one of them. That last asset is the one whose Scope,
            // Timebox and Member appear in the extra columns.
            foreach (Asset asset in assets) {
                actualAsset = null;
                historyAsset = null;

                // Records of the context asset's own type are its history snapshots and go into
                // historyAsset; everything else is a time entry and goes into actualAsset.
                if (asset.AssetType.Is(historyType)) {
                    historyAsset = asset;
                } else {
                    actualAsset = asset;
                }

                //sum up the Value attribute from Actual entries
                if (actualAsset != null) {
                    double? actualEffort = null;
                    IAttribute attrib = actualAsset.GetAttribute(actualEffortDef);
                    // Checking for DB.Null first keeps the cast from running on an empty Value;
                    // the effort then stays null.
                    if (attrib != null && attrib.Value != DB.Null) {
                        actualEffort = (double?)actualAsset.GetAttribute(actualEffortDef).Value;
                    }

                    // Done is a running sum across rows. For example, efforts 2.0 then 3.5 show
                    // 2.00 then 5.50. An actual with no effort sets done back to null, and the
                    // next valued actual starts the sum again from its own value.
                    if (done != null && actualEffort != null) {
                        done += actualEffort;
                    } else if (done == null && actualEffort != null) {
                        done = actualEffort;
                    } else {
                        done = null;
                    }

                    actualEffortVal = actualEffort;
                }

                //Use the ToDo attribute of the history entry.
                if (historyAsset != null) {
                    IAttribute attrib = historyAsset.GetAttribute(historyToDoDef);
                    if (attrib != null) {
                        if (attrib.Value != DB.Null) {
                            todo = (double?)historyAsset.GetAttribute(historyToDoDef).Value;
                        } else {
                            todo = null;
                        }
                    }
                }
            }

            //Columns for Scope, Timebox and Member

            AttributeSelection historyExtraColumns = new AttributeSelection();
            AttributeSelection actualExtraColumns = new AttributeSelection();

            foreach (IAttributeDefinition column in extracolumns) {
                if (column.AssetType.Is(historyType)) {
                    historyExtraColumns.Add(column);
                } else {
                    actualExtraColumns.Add(column);
                }
            }

            // The loop runs once per extra column pair, taking the larger count so neither list is
            // cut short. With three history and three actual columns, it adds three cells.
            for (int i = 0; i < Math.Max(historyExtraColumns.Count, actualExtraColumns.Count); i++) {

                cell = row.NewCell();

                IAttribute historyAttrib = null;
                IAttribute actualAttrib = null;

                if (historyAsset != null && historyExtraColumns.Count >= i) {
                    historyAttrib = historyAsset.GetAttribute(historyExtraColumns[i]);
                }

                if (actualAsset != null && actualExtraColumns.Count >= i) {
                    actualAttrib = actualAsset.GetAttribute(actualExtraColumns[i]);
                }

                // When neither record provides the attribute, the cell shows the localized "None"
                // text instead of staying empty.
                if (historyAttrib == null && actualAttrib == null) {
                    cell.Text = Global.Loc.Resolve("RowName'None");
                } else {

                    //Actuals commonly have a value for an attrib if the last history did. To hide this redunancy,
                    //the actual value is removed if it's the same as the history.
                    if(CompareAttributes(historyAttrib, actualAttrib)){
                        actualAttrib = null;
                    }

                    // The history value is drawn first. If an actual value also remains, the code
                    // appends a non-breaking " / " and then the actual value, so both appear in
                    // one cell.
                    if (historyAttrib != null) {
                        // Controls are built read-only with this widget's PendingUpdates, and each
                        // is tied to the asset that owns the attribute.
                        cell.AddControl(this.ControlManager.GetRenderableControl(historyAttrib.Definition, historyAsset, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly,
                                        this.PendingUpdates, new AssetList() { historyAttrib.Asset }));
                    }

					if(actualAttrib != null) {
                        if(historyAttrib != null) {
                            cell.AddControl("&nbsp;/&nbsp;");
                        }
                        V1ControlRenderer c = this.ControlManager.GetRenderableControl(actualAttrib.Definition, actualAsset, ElviRa.Web.ControlManager.ControlInfo.RenderMode.ReadOnly,
                                                this.PendingUpdates, new AssetList() { actualAttrib.Asset });
                        cell.AddControl(c);
                    }
                }
            }


            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            // This is the effort of the last actual handled in this row, not the total. Values are
            // formatted to two decimals, and "&nbsp;" fills the cell when there is no value so it
            // still renders in HTML.
            cell.Text = actualEffortVal == null ? "&nbsp;" : String.Format("{0:0.00}", actualEffortVal);

            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            // This shows the running Done total after this row's actuals, carried over from
            // earlier rows through the ref parameter.
            cell.Text = done == null ? "&nbsp;" : String.Format("{0:0.00}", done);

            cell = row.NewCell();
            cell.Attributes.Add("class", "right");
            cell.Text = todo == null ? "&nbsp;" : String.Format("{0:0.00}", todo);

        }

		#endregion

		#region Protected Methods

		/// <summary>
		/// The table is written here, wrapped in a new div, rather than through Controls, which
		/// RebuildTable clears.
		/// </summary>
		protected override void RenderChildren(System.Web.UI.HtmlTextWriter writer) {
			V1Div controlContainer = new V1Div();
			controlContainer.AddControl(MainTable);
			controlContainer.Render(writer);
		}

		#endregion

	}
}
