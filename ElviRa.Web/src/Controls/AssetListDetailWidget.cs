/*
 * Shows a popup form over a set of assets. The oids named by the SourceContext config are run
 * through the configured query, and the matches become the valid assets that drive both the edit
 * panes and the bulk operation. Child creation sets up the error display and grid, pre-render
 * rebuilds the grid from the configured panes, and rendering writes the title bar, grid and
 * buttons, or only the error list once errors are logged. The submit button validates the form on
 * the client and posts back the configured Operation string, which RaisePostBackEvent dispatches
 * to delete, inactivate, reactivate or message-flag actions over the valid oids. The valid asset
 * list is queried once and cached, and ValidOids, the template Asset and the grid's _v1_asset
 * attribute all derive from it.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Visibility;
using Control = System.Web.UI.Control;

namespace ElviRa.Web.Controls
{
    /// <summary>
    /// Implementing IPostBackEventHandler lets the postback reference built from this control
    /// deliver the Operation string to RaisePostBackEvent.
    /// </summary>
    public class ControlManagerAssetListDetailWidget : Widget, IPostBackEventHandler
    {
        public override string TitleTag
        {
            // Falls back to the literal "Title"; RenderNoActions appends this value to its
            // localization key.
            get { return Config["Title"].Value ?? "Title"; }
        }

        public override string AssetTypeKey
        {
            get { return Config["Query/AssetTypeToken"].Value; }
        }

        #region RaisePostBackEvent
        /// <summary>
        /// Selects the first item of a non-empty drop-down, so every drop-down in the edit form
        /// starts on its first entry; other control types are left as built.
        /// </summary>
        private void ResetControl(V1ControlRenderer valueControl, IProfile pane)
        {
            if (valueControl is V1DropDownList)
            {
                V1DropDownList cs = (V1DropDownList) valueControl;
                if (cs.HasItems())
                    cs.AtIndex(0).Selected = true;
            }
        }

        public virtual void RaisePostBackEvent(string eventArgument)
        {
            // The argument is split on spaces: the first token picks the operation, and only
            // INACTIVATE reads an optional second one. An empty argument yields a single empty
            // token that matches no case, so nothing runs and the window stays open.
            string[] operationToken = eventArgument.Split(' ');

            bool close = false;
            // Upper-casing makes the match case-insensitive, e.g. "Delete" and "delete" both reach
            // DeleteItems.
            switch (operationToken[0].ToUpperInvariant())
            {
                case "DELETE":
                    DeleteItems();
                    break;
                case "INACTIVATE":
                    // Only a second token that parses as true restricts closing to resolved items:
                    // "INACTIVATE TRUE" passes true, while "INACTIVATE", "INACTIVATE false" or
                    // "INACTIVATE x" pass false. Boolean.TryParse ignores case, so the upper-cased
                    // text from GetOperation still parses.
                    InactivateItems(operationToken.Length > 1 && Boolean.TryParse(operationToken[1], out bool closeResolved) && closeResolved);
                    break;
                case "REACTIVATE":
                    ReactivateItems();
                    break;
                case "MARKASREAD":
                    MarkItemsAsRead();
                    break;
                case "MARKASUNREAD":
                    MarkItemsAsUnread();
                    break;
                case "MARKASARCHIVED":
                    MarkItemsAsArchived();
                    break;
                case "MARKASUNARCHIVED":
                    MarkItemsAsUnarchived();
                    break;
                // The bulk actions above close the window themselves; SAVE, CANCEL and CLOSE only
                // set the close flag, and CANCEL is the one that leaves the opener unrefreshed.
                case "SAVE":
                    close = true;
                    RefreshOpener = true;
                    break;
                case "CANCEL":
                    RefreshOpener = false;
                    close = true;
                    break;
                case "CLOSE":
                    RefreshOpener = true;
                    close = true;
                    break;
            }
            // When any error has been logged on the page, the popup stays open so InternalRender
            // can show the error list instead of the form.
            if (close && !BasePage.HasErrors)
            {
                BasePage.CloseWindow(RefreshOpener);
            }
        }

        #endregion

        #region InternalCreateChildControles

        /// <summary>
        /// Example: a ClientID of "w1" gives "w1_gridtoken"; the same value tags the grid's
        /// _v1_update_key attribute and goes into the bubble-context scripts, tying both to this
        /// grid.
        /// </summary>
        protected override string GridToken
        {
            get { return ClientID + "_gridtoken"; }
        }

        protected virtual string GridTableClassName
        {
            get { return "asset-list mt-16"; }
        }
        /// <summary>
        /// Assigned in InternalCreateChildControls and dereferenced in InternalRender, so rendering
        /// relies on child creation having run first; InternalRender reaches it through this field
        /// even after RebuildTable clears Controls.
        /// </summary>
        private MultiActionErrorDisplayWidget _errorDisplay;
        protected override void InternalCreateChildControls()
        {
            _errorDisplay = new MultiActionErrorDisplayWidget();
            _errorDisplay.Configure(Config["ErrorList"], null);
            Controls.Add(_errorDisplay);
            BasePage.RegisterErrorWindow(_errorDisplay);
            MainTable = new GridTable(GridTableClassName);
            MainTable.Attributes.Add("_v1_update_key", GridToken);
            MainTable.Attributes.Add("id", UniqueID);
            MainTable.Attributes.Add("gref", UniqueID);
            // Reading ValidAssets here runs the asset query on first use; later reads on this
            // instance reuse the cached list.
            MainTable.Attributes.Add("_v1_asset", GetValidV1AssetList());

            BasePage.ScriptSite.Uses("JALVERIA.Html.Validate");

            base.InternalCreateChildControls();
        }
        #endregion
        #region InternalOnPreRender
        protected override void InternalOnPreRender(EventArgs e)
        {
            // When ForceContext is set, one ApplyBubbleContext call is registered per term,
            // passing this grid's token, the null oid token and the term's attribute token.
            string forceContext = Config["ForceContext"].Value;

            if (forceContext != null)
            {
                DynamicContext forcedContext = new DynamicContext(forceContext, Services);

                foreach (DynamicContextTerm term in forcedContext)
                {
                    ScriptSite.RegisterScript("JALVERIA.Widgets.ApplyBubbleContext(#,#,#)", GridToken, Oid.Null.Token, term.AttributeDefinition.Token);
                }
            }

            // Postback events are handled before PreRender in the ASP.NET lifecycle, so the grid
            // rebuilt here reflects any operation just run.
            RebuildTable();

            base.InternalOnPreRender(e);
        }
        #endregion

        #region Rendering
        /// <summary>
        /// Writes the title bar, grid and bottom buttons in that order instead of walking Controls,
        /// and writes nothing more when MainTable was never created. _title is only set by
        /// PopulateTable, so this depends on pre-render having run.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {

            writer.WriteLine(string.Empty);

            if (MainTable != null)
            {
                _title.Render(writer);
                MainTable.Render(writer);
                BottomButtons.Render(writer);
            }
        }
        #endregion

        /// <summary>
        /// Once the error display holds errors, only the error list is rendered; otherwise the
        /// normal render runs and, when RefreshOpener is set, a script is registered to refresh the
        /// opener on close.
        /// </summary>
        protected override void InternalRender(HtmlTextWriter writer)
        {
            if (_errorDisplay.HasErrors)
            {
                _errorDisplay.RenderControl(writer);
            }
            else
            {
                base.InternalRender(writer);
                if (RefreshOpener)
                {
                    ScriptSite.RegisterScript("JALVERIA.Widgets.RefreshMyOpenerOnClose()");
                }
            }
        }


        #region properties
        private Oid[] _oids;
        /// <summary>
        /// Resolved once from the SourceContext config and cached; these are the candidate oids
        /// that BuildQuery narrows down to the valid assets.
        /// </summary>
        private Oid[] Oids
        {
            get
            {
                if (_oids != null)
                {
                    return _oids;
                }

                string sourceToken = Config["SourceContext"].Value;

                // An unset or empty SourceContext gives an empty array, not null, so RenderForm
                // can test its Length directly.
                _oids = string.IsNullOrEmpty(sourceToken) ? new Oid[0] : Helper.ResolveContextOidCollection(sourceToken).ToArray();

                return _oids;
            }
        }

        private Oid[] _validOids;
        /// <summary>
        /// Oids of ValidAssets in the same order, built once; e.g. three valid assets give a
        /// three-element array. Unlike Oids, these are only the candidates the query actually
        /// returned.
        /// </summary>
        protected Oid[] ValidOids
        {
            get
            {
                if ((_validOids != null))
                {
                    return _validOids;
                }

                _validOids = new Oid[ValidAssets.Count];

                for (int forValidOidsIndex = 0; forValidOidsIndex < ValidAssets.Count; forValidOidsIndex++)
                {
                    _validOids[forValidOidsIndex] = ValidAssets[forValidOidsIndex].Oid;
                }

                return _validOids;
            }
        }

        /// <summary>
        /// Hook for InactivateItems when only resolved items should close; the default returns
        /// every valid oid, so without an override the flag selects the same set.
        /// </summary>
        protected virtual Oid[] GetResolvedOids()
        {
            return ValidOids;
        }

        protected string SubmitText
        {
            get
            {
                // Falls back to "Button'OK"; callers prefix "Link'", giving the localization key
                // "Link'Button'OK" by default.
                return Config["SubmitText"].Value ?? "Button'OK";
            }
        }

        /// <summary>
        /// Created in InternalCreateChildControls; RebuildTable and PopulatePane need it set.
        /// </summary>
        private GridTable MainTable { get; set; }
        V1Div _title;
        #endregion

        #region Action(s)
        /// <summary>
        /// Clearing both the grid and Controls first keeps repeated rebuilds from stacking
        /// duplicate rows and child widgets.
        /// </summary>
        private void RebuildTable()
        {
            MainTable.Clear();
            Controls.Clear();
            PopulateTable();
        }
        #endregion

        #region Generation Methods
        /// <summary>
        /// Builds a fresh title bar holding the heading, fills the grid with one row per usable
        /// pane, then appends the header buttons to the title bar.
        /// </summary>
        private void PopulateTable()
        {
            _title = new V1Div("w-full flex items-center justify-between h-12 fixed bg-layer-2");
            _title.Add(new V1H1("title"){Title});

            PopulateAllPanes();
 
            _title.Add(buttons);
        }

        /// <summary>
        /// The child widget goes into the layout cell for placement and into Controls so it joins
        /// the page's control tree and takes part in its lifecycle events.
        /// </summary>
        private void CreateWidget(IProfile Pane, ICompositeRenderable c)
        {
            Widget w = CreateWidget(Pane, this, ContextAsset);
            c.AddControl(w);
            Controls.Add(w);
        }

        /// <summary>
        /// Looks up a "Scope" attribute on AssetType once; when the lookup leaves it null, the
        /// lookup is repeated on every read.
        /// </summary>
        protected virtual IAttributeDefinition DefaultAttributeFromValidAssets
        {
            get
            {
                if (_defaultAttributeFromValidAssets == null)
                    AssetType.TryGetAttributeDefinition("Scope", out _defaultAttributeFromValidAssets);
                return _defaultAttributeFromValidAssets;
            }
        }

        private IAttributeDefinition _defaultAttributeFromValidAssets;

        /// <summary>
        /// A new unsaved asset of AssetType with a null oid that the edit form binds to. It exists
        /// only when the query returned at least one asset; otherwise it stays null, and
        /// PopulatePane shows the no-action message. If the default attribute exists, its value is
        /// copied from the first valid asset, e.g. a first asset with Scope S yields a template
        /// with Scope S.
        /// </summary>
        protected virtual Asset Asset
        {
            get
            {
                if (_asset == null && ValidAssets.Count > 0)
                {
                    _asset = Services.GetNewAsset(AssetType, Oid.Null);
                    if (DefaultAttributeFromValidAssets != null)
                    {
                        _asset.SetAttributeValue(DefaultAttributeFromValidAssets, ValidAssets[0].GetAttribute(DefaultAttributeFromValidAssets).Value);
                    }
                }
                return _asset;
            }
        }

        private Asset _asset;
        private AssetList _validAssets;

        /// <summary>
        /// Queried on first read and cached; a null result would be queried again on the next read.
        /// </summary>
        protected virtual AssetList ValidAssets
        {
            get
            {
                if (_validAssets == null)
                {
                    _validAssets = QueryValidAssets();
                }
                return _validAssets;
            }
        }

        /// <summary>
        /// Adds one grid row for the pane, spanning three columns and holding an inner table, then
        /// fills that table with widgets, the edit form or the no-action message.
        /// </summary>
        private void PopulatePane(IProfile Pane)
        {
            ColumnSelection columns = null;
            bool hasChildControls = false;
            // A pane with a Controls node is shown as widgets; otherwise its columns decide, and a
            // pane whose columns flatten to nothing adds no row at all.
            if (Pane["Controls"].Value != null)
            {
                hasChildControls = true;
            }
            else
            {
                columns = PaneColumns(Pane).Flatten();
                if (columns.Count == 0)
                    return;
            }

            GridRow row = MainTable.NewRowInDefaultBody();
            row.Attributes.Add("_v1_colrow", UniqueID);
            GridCell thisPaneHere = row.NewCell("Content");
            thisPaneHere.Attributes.Add("colspan", "3");
            GridTable innerTable = new GridTable("Pane");
            thisPaneHere.AddControl(innerTable);
            innerTable.Attributes.Add("width", "100%");
         
            // Example: UniqueID "w1" and pane "Details" give "w1_Details"; the pane's rows use the
            // same string as their _v1_colrow value.
            innerTable.Attributes.Add("id", UniqueID + "_" + Pane.Name);
            GridRow paneHeaderRow = innerTable.NewRowInDefaultBody("DataGridHeader");
            GridCell paneHeader = paneHeaderRow.NewCell();
            paneHeader.Attributes.Add("colspan", "3");

            // Widgets are shown even without valid assets, while the form needs the template
            // Asset, which is null when the query returned nothing.
            if (hasChildControls)
            {
                RenderWidgets(Pane, innerTable);
            }
            else if (Asset == null)
            {
                RenderNoActions(innerTable);
            }
            else
            {
                RenderForm(Pane, columns, innerTable);
            }
        }

        /// <summary>
        /// Lays out a blank row, then one row per visible column with a 10px spacer, a 160px label
        /// cell and the edit control, and closes with a row holding an empty container.
        /// </summary>
        private void RenderForm(IProfile Pane, ColumnSelection columnSelection, GridTable InnerTable)
        {
            InnerTable.NewRowInDefaultBody().NewCell();
            foreach (ColumnTerm ctb in columnSelection)
            {
                // Oids cannot change during the loop, so with no SourceContext oids every column
                // is skipped and only the blank first and last rows remain.
                if (ctb.IsVisible(Ambit.Global) && Oids.Length > 0)
                {
                    CellArguments args = CreateCellArguments(ctb);
                    V1ControlRenderer valueControl = ctb.GetCellContents(args);
                    // Cell contents are built against the template Asset in edit mode;
                    // ResetControl then moves each drop-down to its first item.
                    ResetControl(valueControl, Pane);

                    GridRow row = InnerTable.NewRowInDefaultBody();
                    row.Attributes.Add("_v1_colrow", UniqueID + "_" + Pane.Name);
                    GridCell left = row.NewCell();
                    left.Attributes.Add("width", "10px");
                    left = row.NewCell("right");
                    left.Attributes.Add("width", "160px");
                    left.AddControl(new V1Div("AttributeLabel") { Global.Loc.Resolve(ctb.Title) + ":" });
                    row.NewCell().AddControl(valueControl);
                }
            }

            InnerTable.NewRowInDefaultBody().NewCell().Add(new V1Container());
        }

        /// <summary>
        /// Gathers the bubbled context oids into a fresh list and pairs them with the template
        /// Asset in edit mode; RenderForm only reaches this when Asset is not null.
        /// </summary>
        private CellArguments CreateCellArguments(ColumnTerm ctb)
        {
            List<Oid> context = new List<Oid>();
            BubbleContext(context);

            return new CellArguments(Asset)
            {
                Context = context,
                Control = this,
                Page = (IBasePage)Page,
                ControlMode = ControlMode.Edit
            };
        }

        /// <summary>
        /// The cell spans the inner table's widest row; the message key is built from TitleTag,
        /// e.g. the default "Title" gives "MultiAction'No Action To Perform'Title".
        /// </summary>
        private void RenderNoActions(GridTable InnerTable)
        {
            GridRow row = InnerTable.NewRowInDefaultBody();
            GridCell cell = row.NewCell();
            cell.Attributes.Add("colspan", InnerTable.MaximumCells.ToString());
            cell.AddControl(new V1Div("MultiActionNoAction") { Global.Loc.Resolve("MultiAction'No Action To Perform'" + TitleTag) });
        }

        private void RenderWidgets(IProfile Pane, GridTable InnerTable)
        {
            // Each child of the pane's Controls node becomes its own row and widget, in
            // enumeration order.
            ChildEnumeratingProfile widgets = new ChildEnumeratingProfile(Pane["Controls"]);
            foreach (IProfile widgetPane in widgets)
            {
                GridRow row = InnerTable.NewRowInDefaultBody();
                row.Attributes.Add("_v1_colrow", UniqueID + "_" + Pane.Name);
                CreateWidget(widgetPane, row.NewCell("PaneContent"));
            }
        }

        /// <summary>
        /// An explicit SelectionToken on the pane wins; otherwise the columns are every attribute
        /// of AssetType that is neither multi-valued nor read-only.
        /// </summary>
        private ColumnSelection PaneColumns(IProfile pane)
        {
            string columnsToken = pane["SelectionToken"].Value;

            if (columnsToken != null)
            {
                return new ColumnSelection(columnsToken);
            }

            AttributeSelection materializedSelection = new AttributeSelection();

            foreach (IAttributeDefinition def in AssetType.GetAllAttributeDefinitions())
            {
                if (!def.IsMultivalue && !def.IsReadOnly)
                {
                    materializedSelection.Add(def);
                }
            }

            ColumnSelection final = new ColumnSelection(materializedSelection.Token);
            ColumnSelection existing = new ColumnSelection();

            foreach (ColumnTerm col in existing)
            {
                if (final.Contains(col.Name))
                {
                    final.Remove(col);
                }
            }

            return final;
        }


        #endregion // Generation Methods
        #region HelperMethods

        /// <summary>
        /// Encodes each valid asset as "&lt;oid token&gt;-&lt;asset type&gt;" and joins them with
        /// commas, e.g. two assets give "&lt;t1&gt;-&lt;type1&gt;,&lt;t2&gt;-&lt;type2&gt;". An
        /// asset with a null type contributes "&lt;token&gt;-", and no assets give an empty string.
        /// </summary>
        private string GetValidV1AssetList()
        {
            var list = new List<string>();
            foreach (var asset in ValidAssets)
            {
                list.Add(asset.Oid.Token + "-" + asset.AssetType?.ToString());
            }
            return String.Join(",", list.ToArray());
        }

        #endregion // HelperMethods
        #region Pane Manipulation
        /// <summary>
        /// Panes are added in the order the Panes config lists them; a pane whose value is null is
        /// skipped.
        /// </summary>
        private void PopulateAllPanes()
        {
            IProfile Panes = Config["Panes"];
         
            foreach (IProfile Pane in new ChildEnumeratingProfile(Panes))
            {

                if (Pane.Value != null)
                {
                    PopulatePane(Pane);
                }
            }
        }

        /// <summary>
        /// The client script validates this widget's inputs first, and only on success submits
        /// pending updates and posts back with the Operation string. The trailing return false
        /// stops the button's default action either way.
        /// </summary>
        protected virtual string GetHeaderLinksAction()
        {
            return "if(JALVERIA.Html.Validate.ValidateGadget('" + UniqueID + "')){ JALVERIA.Widgets.SubmitAllUpdates();" + Page.ClientScript.GetPostBackEventReference(this, GetOperation()) + "}; return false;";
        }

        /// <summary>
        /// The submit button is added only when there are valid assets to act on. The cancel button
        /// is always added; it closes the window on the client without a postback and becomes the
        /// page's default escape.
        /// </summary>
        protected virtual void AddHeaderLinks(ICompositeRenderable c)
        {
            //submit button
            if (ValidAssets.Count > 0)
            {
                HtmlButton buttonSubmit = new HtmlButton
                {
                    InnerText = Global.Loc.Resolve("Link'" + SubmitText)
                };
                buttonSubmit.Attributes.Add("type", "button");
                buttonSubmit.Attributes.Add("class", ButtonClass.ButtonType.confirm.ClassName);
                // HookEvent stores the script as an attribute under the given event name.
                HookEvent(buttonSubmit, "click", GetHeaderLinksAction());
                c.AddControl(buttonSubmit);
            }

            //cancel button
            HtmlButton buttonCancel = new HtmlButton { InnerText = Global.Loc.Resolve("Link'Cancel") };
            buttonCancel.Attributes.Add("type", "button");
            buttonCancel.Attributes.Add("class", ButtonClass.ButtonType.cancel.ClassName);
            HookEvent(buttonCancel, "click", "window.close(); return false;");
            Controls.Add(buttonCancel);
            c.AddControl(buttonCancel);
            BasePage.RegisterDefaultEscape(buttonCancel);
        }

        /// <summary>
        /// Adds standard footer links to the specified object at at runtime.
        /// </summary>
        /// <param name="c">Object to add the links to.</param>
        private void AddFooterButtons(ICompositeRenderable c)
        {
            //submit button
            GridTable ButtonTable = new GridTable("popup-footer");
            c.AddControl(ButtonTable);
            GridRow r = ButtonTable.NewRowInDefaultBody();
            r.NewCell().AddControl("&nbsp;");
            GridCell cell = r.NewCell("buttons");
            if (ValidAssets.Count > 0)
            {
                // The button IDs are the config name reduced to ASCII letters and digits plus
                // "_submit" or "_cancel"; the submit click runs the same validate, submit and post
                // back sequence as GetHeaderLinksAction.
                cell.AddControl(new FlexibleButton(Global.Loc.Resolve("Link'" + SubmitText), ButtonClass.ButtonType.confirm)
                                    {ID = Helper.CleanStringToAsciiAlphNum(Config.Name) + "_submit",
                                    OnClick = "if(JALVERIA.Html.Validate.ValidateGadget('" + UniqueID + "')){ JALVERIA.Widgets.SubmitAllUpdates();" + Page.ClientScript.GetPostBackEventReference(this, GetOperation()) + "}"}
                    );
            }

            //cancel button
            cell.AddControl(new FlexibleButton(Global.Loc.Resolve("Button'Cancel"), ButtonClass.ButtonType.cancel)
                                {OnClick = "window.close();", ID = Helper.CleanStringToAsciiAlphNum(Config.Name) + "_cancel"});
        }
        #endregion // Pane Manipulation
        #region Actions
        /// <summary>
        /// Returns the configured Operation upper-cased, e.g. "Inactivate true" becomes "INACTIVATE
        /// TRUE"; an unset Operation gives an empty string, which RaisePostBackEvent ignores.
        /// </summary>
        protected string GetOperation()
        {
            string opNode = Config["Operation"].Value;
            return (opNode ?? string.Empty).ToUpperInvariant();
        }

        /// <summary>
        /// Runs each oid's delete operation independently: when no operation is found or one
        /// throws, the problem is logged against that oid and the loop goes on. The window closes
        /// with an opener refresh only if nothing was logged.
        /// </summary>
        private void DeleteItems()
        {
            foreach (Oid oid in ValidOids)
            {
                IOperation deleteOp = GetDeleteOperation(oid);
                if (deleteOp != null)
                {
                    try
                    {
                        deleteOp.Execute(oid, Services, null);
                    }
                    catch (Exception ex)
                    {
                        BasePage.LogError(oid, ex.Message);
                    }
                }
                else
                {
                    BasePage.LogError(oid, "Could not find DeleteOperation for Oid: " + oid.Token);
                }
            }
            if (!BasePage.HasErrors)
            {
                BasePage.CloseWindow(true);
            }
        }

        /// <summary>
        /// Chooses the oids to close, then closes Task and Test oids in a first pass and all others
        /// in a second; e.g. oids of types X, Task and Test are closed in the order Task, Test, X.
        /// </summary>
        private void InactivateItems(bool closeResolvedWorkitemsOnly)
        {
            // ReferenceEquals below matches only when oid.AssetType is the very instance these
            // lookups return.
            var storyVersionOid = Services.Meta.GetAssetType("Task");
            var storyAssetType = Services.Meta.GetAssetType("Test");

            var featureToggles = ServiceLocator.Locator.Resolve<FeatureToggles>();
            // Resolved oids are used only when the feature toggle is on and the caller asked for
            // resolved items; any other combination closes every valid oid.
            var oidsToClose = featureToggles.IsRequiredAtCloseEnabled && closeResolvedWorkitemsOnly
                    ? GetResolvedOids()
                    : ValidOids;

            //close tasks and tests
            foreach (Oid oid in oidsToClose)
            {
                var assetType = oid.AssetType;
                if (ReferenceEquals(assetType, storyVersionOid) || ReferenceEquals(assetType, storyAssetType))
                {
                    CloseItem(oid);
                }
            }

            //close rest
            foreach (Oid oid in oidsToClose)
            {
                var assetType = oid.AssetType;
                if (!(ReferenceEquals(assetType, storyVersionOid) || ReferenceEquals(assetType, storyAssetType)))
                {
                    CloseItem(oid);
                }
            }

            if (!BasePage.HasErrors)
            {
                BasePage.CloseWindow(true);
            }
        }

        /// <summary>
        /// Closes one oid. When no Inactivate operation is found or it throws, the problem is
        /// logged against that oid and the caller moves on to the next one.
        /// </summary>
        private void CloseItem(Oid oid)
        {
            IOperation inactivateOp = GetInactivateOperation(oid);
            if (inactivateOp == null)
            {
                BasePage.LogError(oid, "Could not find Close Operation for Oid: " + oid.Token);
                return;
            }

            try
            {
                inactivateOp.Execute(oid, Services, null);
            }
            catch (Exception ex)
            {
                BasePage.LogError(oid, ex.Message);
            }
        }

        /// <summary>
        /// Reactivates each valid oid, logging exceptions per oid and continuing. When an oid has
        /// no Reactivate operation, it logs and returns at once, leaving the remaining oids
        /// untouched and the window open.
        /// </summary>
        private void ReactivateItems()
        {
            foreach (Oid oid in ValidOids)
            {
                IOperation reactivateOp = GetReactivateOperation(oid);
                if (reactivateOp == null)
                {
                    BasePage.LogError(oid, "Could not find DeleteOperation for Oid: " + oid.Token);
                    return;
                }
                else
                {
                    try
                    {
                        reactivateOp.Execute(oid, Services, null);
                    }
                    catch (Exception ex)
                    {
                        BasePage.LogError(oid, ex.Message);
                    }
                }
            }
            if (!BasePage.HasErrors)
            {
                BasePage.CloseWindow(true);
            }
        }

        /// <summary>
        /// Shared by the four message actions: runs the same operation on each valid oid, logs any
        /// exception per oid and keeps going, then closes with an opener refresh only if no error
        /// was logged.
        /// </summary>
        private void ExecuteValidOperation(IOperation op)
        {
            foreach (var oid in ValidOids)
            {
                try
                {
                    op.Execute(oid, Services, null);
                }
                catch (Exception ex)
                {
                    BasePage.LogError(oid, ex.Message);
                }
            }
            if (!BasePage.HasErrors)
            {
                BasePage.CloseWindow(true);
            }
        }

        private void MarkItemsAsRead()
        {
            ExecuteValidOperation(Services.Meta.GetOperation("MessageReceipt.MarkAsRead"));
        }

        private void MarkItemsAsUnread()
        {
            ExecuteValidOperation(Services.Meta.GetOperation("MessageReceipt.MarkAsUnread"));
        }

        private void MarkItemsAsArchived()
        {
            ExecuteValidOperation(Services.Meta.GetOperation("MessageReceipt.MarkAsArchived"));
        }

        private void MarkItemsAsUnarchived()
        {
            ExecuteValidOperation(Services.Meta.GetOperation("MessageReceipt.MarkAsUnarchived"));
        }

        /// <summary>
        /// Looks the operation up by name on the oid's own asset type; callers treat null as not
        /// found.
        /// </summary>
        private static IOperation GetInactivateOperation(Oid o)
        {
            return o.AssetType.GetOperation("Inactivate");
        }

        private static IOperation GetReactivateOperation(Oid o)
        {
            return o.AssetType.GetOperation("Reactivate");
        }

        #endregion #Actions 
        #region QueryRelated
        protected virtual IQuery2 BuildQuery()
        {
            // The builder starts from the Query config and the bubbled context list.
            Query2Builder builder = new Query2Builder(Config["Query"], Meta, BubbleList);

            IQuery2 q = builder.Query();
             
            BubbleQuery2(q);

            ApplyValidValuesFilter(q);

            SelectNeededValues(q);

            //reconstitute our query, because we need to run this query with the added order by,
            //and the process mutates the original
            q = builder.Query();

            //and restrict the query to only the resolved values
            IAttributeDefinition idRef = q.AssetType.GetAttributeDefinition("ID");

            // Restricts the rebuilt query to the SourceContext oids, so ValidAssets holds only
            // candidates the configured query also matches.
            q.Filter.Include(idRef, Oids);

            return q;
        }

        protected AssetList QueryValidAssets()
        {
            IQuery2 q = BuildQuery();
            // Retrieved with definitions flattened and display-by values loaded.
            QueryResult queryResult = Global.ServicesFrontEnd.Retrieve(q, ServicesFrontEnd.RetrieveOptions.FlattenDefinitions | ServicesFrontEnd.RetrieveOptions.RetrieveDisplayBys);
            return queryResult.Assets;
        }

        /// <summary>
        /// Applies only when UseValidValuesFilterFor names an attribute. The filter comes from
        /// ValidValuesHelper for the context asset, and an empty filter leaves the query as it was.
        /// </summary>
        private void ApplyValidValuesFilter(IQuery2 q)
        {
            string attr = Config["UseValidValuesFilterFor"].Value;

            if (attr != null)
            {
                IAttributeDefinition attrDef = Services.Meta.GetAttributeDefinition(attr);

                string filter = ValidValuesHelper.GetValidValuesFilter(ContextAsset, attrDef);
                if (!string.IsNullOrEmpty(filter))
                {
                    q.Filter.FromToken(filter, Meta);
                }
            }
        }

        /// <summary>
        /// Adds to the query's selection whatever its relation attributes need for valid values,
        /// then repeats for the sub-query and each group query, so nesting of any depth is covered.
        /// </summary>
        private static void SelectNeededValues(IQuery2 q)
        {
            AttributeSelection neededAttributes = NeededValidValuesSelection(q);
            foreach (IAttributeDefinition neededDef in neededAttributes)
            {
                q.Selection.Add(neededDef);
            }

            if (q.SubQuery != null)
            {
                SelectNeededValues(q.SubQuery);
            }

            foreach (IQuery2 qGroupQuery in q.GroupQueries)
            {
                SelectNeededValues(qGroupQuery);
            }
        }

        /// <summary>
        /// Only selected attributes of relation type contribute. Their needed attributes are merged
        /// into one selection, which is empty when the query selects no relations.
        /// </summary>
        private static AttributeSelection NeededValidValuesSelection(IQuery2 q)
        {
            AttributeSelection sel = new AttributeSelection();

            foreach (IAttributeDefinition def in q.Selection)
            {
                if (def.AttributeType == AttributeType.Relation)
                {
                    AttributeSelection lsel = ValidValuesHelper.GetValidValuesNeededAttributes(def);
                    sel = AttributeSelection.Merge(sel, lsel);
                }
            }

            return sel;
        }
        #endregion
        #region Correctly Hook Layout

        private ICompositeRenderable _buttons;
        /// <summary>
        /// Builds a "buttons" span filled by AddHeaderLinks; PopulateTable puts it in the title bar
        /// and BottomButtons wraps it at the foot of the form.
        /// </summary>
        private ICompositeRenderable buttons
        {
            get
            {
                if (_buttons != null)
                {
                    return _buttons;
                }

                V1Span span = new V1Span("buttons");

                AddHeaderLinks(span);

                return span;
            }
        }

        
        /// <summary>
        /// Creates a new div around the buttons on every read; RenderChildren writes it after the
        /// grid.
        /// </summary>
        private V1Div BottomButtons
        {
            get
            {
                return new V1Div("flex justify-end")
                {
                    buttons
                };
            }
        }
        #endregion
    }

    /// <summary>
    /// The same widget with NullControlManager.Default as its control manager.
    /// </summary>
    public class AssetListDetailWidget : ControlManagerAssetListDetailWidget
    {
        protected override IControlManager ControlManager { get { return NullControlManager.Default; } }
    }
}
