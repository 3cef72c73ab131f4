/*
 * Shared base for grid gadgets: reads drag, edit and paging options from the grid settings, builds
 * the action bar with its pager, multi-action row and hidden apply/reset buttons, marks rows as
 * drag targets, and decides whether a new asset of a given type may be added. Values derived from
 * settings are computed on first use and cached in fields, so later reads reuse the first result.
 * The add check finds a security scope from the asset context, the filter bubbles or the default
 * scope, then tests privileges and, when enabled, rights on that scope. Subclasses supply the rank
 * order, the toolbox and the multi-action row.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using StructureMap.Attributes;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    public abstract class GridGadgetCommon : Gadget, INeedDataRetriever, INeedLocalizer, INeedUrlResolver
    {
        /// <summary>
        /// -1 means the Drag setting has not been read yet; DragMode replaces it with the parsed
        /// setting or 0.
        /// </summary>
        private int _dragmode = -1;
        /// <summary>
        /// Built once by the FilterBubbleContext property and reused afterwards.
        /// </summary>
        FilterBubbleContext _filterBubbleList;

        public abstract OrderBase.OrderTerm RankOrder { get; }

        protected abstract IRenderable BuildGridToolbox();

        protected abstract IRenderable CreateMultiActionRow(int numberOfPages);

        protected IGridSettings Settings { get { return (IGridSettings)base.Settings; } }

        public IDataRetriever DataRetriever { protected get; set; }
        public ILocalizer Localizer { get; set; }

        [SetterProperty]
        public IConfigFilterService ConfigFilterService { get; set; }

        protected bool HasMultiActions { get { return Settings.MultiActions.Value != null; } }

        /// <summary>
        /// True once SetAnyIsEditable has been called; subclasses may override this.
        /// </summary>
        protected virtual bool ShowingEditableFields
        {
            get { return _anyiseditable; }
        }

        /// <summary>
        /// Bit flags: bit 1 drives assign dragging and bit 2 rank dragging, as used by
        /// AddDragTargetAttribute. A Drag setting of "3" enables both, a missing setting gives 0,
        /// and a non-numeric one makes int.Parse throw on first access.
        /// </summary>
        private int DragMode
        {
            get
            {
                if (_dragmode == -1)
                {
                    _dragmode = 0;

                    var drag = Settings.Drag;
                    if( drag != null)
                        _dragmode = int.Parse(drag);
                }

                return _dragmode;
            }
        }

        protected bool _anyiseditable;
        bool? _editable;
        private bool? _pageable;

        public override void SetAnyIsEditable()
        {
            _anyiseditable = true;
        }

        /// <summary>
        /// Rank dragging also needs a rank order from the subclass; with a null RankOrder, bit 2 is
        /// ignored.
        /// </summary>
        private bool RankDragMode
        {
            get { return (DragMode & 2) == 2 && RankOrder != null; }
        }

        private bool AssignDragMode
        {
            get { return (DragMode & 1) == 1; }
        }

        /// <summary>
        /// A null or empty Editable setting means editable; any other value is converted through
        /// DB.Bit. The result is cached after the first read.
        /// </summary>
        protected virtual bool Editable
        {
            get
            {
                if (!_editable.HasValue)
                {
                    var editableSetting = Settings.Editable;
                    _editable = string.IsNullOrEmpty(editableSetting) ? true : (new DB.Bit(editableSetting)).ToBoolean();
                }

                return _editable.Value;
            }
        }

        /// <summary>
        /// Same rule as Editable: a missing setting means paged, otherwise DB.Bit decides, cached
        /// after the first read.
        /// </summary>
        public bool Pageable
        {
            get
            {
                if (!_pageable.HasValue)
                {
                    var pageableSetting = Settings.Pageable;
                    _pageable = string.IsNullOrEmpty(pageableSetting) ? true : (new DB.Bit(pageableSetting)).ToBoolean();
                }

                return _pageable.Value;
            }
        }

        /// <summary>
        /// The pager goes in the center only when paging is on, and the multi-action row on the
        /// left only when there are results and a MultiActions setting; the right side always gets
        /// the apply/reset container.
        /// </summary>
        protected IRenderable CreateActionBar(GridTable dataTable, bool hasResults, IRenderable pager, int numberOfPages)
        {
            var bar = new ActionBar();

            if (Pageable)
                bar.AddCenterControl(pager);

            if (hasResults && HasMultiActions)
                bar.AddLeftControl(CreateMultiActionRow(numberOfPages));

            var controlNeededToci = new V1Div();
            controlNeededToci.Add(CreateActionBarRightActions(dataTable));
            bar.AddRightControl(controlNeededToci);

            return bar;
        }

        private IRenderable CreateActionBarRightActions(GridTable dataTable)
        {

            // Apply comes before reset, and the optional toolbox follows both.
            var buttonContainer = new V1Div("buttoncontainer")
            {
                CreateApplyButton(dataTable)
                    ,CreateResetButton(dataTable)
            };

            if (Settings.ShowGridToolbox)
            {
                buttonContainer.Add(BuildGridToolbox());
            }

            return buttonContainer;
        }

        protected virtual string ApplyJavascriptFunction
        {
            get
            {
                return "V1.Gadgets.Grid.ApplyChanges";
            }
        }


        private IRenderable CreateApplyButton(V1ControlRenderer table)
        {
            GridApplyButton applyButton = new GridApplyButton();
            applyButton.Localizer = this.Localizer;
            applyButton.TabIndex = 50;
            // The onclick carries this gadget's ID and the table's _v1_update_key attribute, tying
            // the client call to this gadget and table. Both buttons start hidden and disabled.
            applyButton.OnClick = ApplyJavascriptFunction + "('" + this.ID + "','" + table.Attributes["_v1_update_key"] + "');";
            applyButton.Visible = false;
            applyButton.Enabled = false;

            return applyButton;
        }

        protected virtual string ResetJavascriptFunction
        {
            get
            {
                return "V1.Gadgets.Grid.ResetChanges";
            }
        }


        private IRenderable CreateResetButton(V1ControlRenderer table)
        {
            var resetButton = new GridResetButton();
            resetButton.Localizer = this.Localizer;
            resetButton.TabIndex = 50;
            // After the reset call, the buttons are disabled again through DisableButtons.
            resetButton.OnClick = ResetJavascriptFunction + "('" + this.ID + "','" + table.Attributes["_v1_update_key"] + "');V1.Gadgets.Grid.DisableButtons('" + this.ID + "');";
            resetButton.Visible = false;
            resetButton.Enabled = false;
            return resetButton;
        }

        protected virtual string RefreshJavascriptFunction
        {
            get
            {
                return "V1.Gadgets.QueueRefresh";
            }
        }

        /// <summary>
        /// Picks the client handler from the drag flags: both give AboveMiddleOrBelow, rank only
        /// AboveOrBelow, assign only On, and none adds no attribute. For example, Drag "2" with a
        /// rank order and no DragAcceptTypes yields
        /// "V1.Gadgets.Grid.DragTargetAboveOrBelow(this,drag,pagex,pagey)". StringDictionary.Add
        /// throws if a dragtarget key is already present.
        /// </summary>
        protected void AddDragTargetAttribute(StringDictionary attributes)
        {
            string js;
            if (RankDragMode && AssignDragMode)
                js = "V1.Gadgets.Grid.DragTargetAboveMiddleOrBelow";
            else if (RankDragMode)
                js = "V1.Gadgets.Grid.DragTargetAboveOrBelow";
            else if (AssignDragMode)
                js = "V1.Gadgets.Grid.DragTargetOn";
            else
                return;

            var types = string.Empty;

            // Accepted types follow pagey as extra arguments, joined by a leading comma.
            if (Settings.DragAcceptTypes != null)
                types = "," + Settings.DragAcceptTypes;

            var dragtarget = js + "(this,drag,pagex,pagey" + types + ")";
            attributes.Add("dragtarget", dragtarget);
        }

        protected FilterBubbleContext FilterBubbleContext
        {
            // ConfigFilterService is setter-injected, so it has to be set before the first read
            // here.
            get { return _filterBubbleList ?? (_filterBubbleList = new FilterBubbleContext(FilterMeta, Settings.Query, Settings.BubbleResolvers, ConfigFilterService)); }
        }

        /// <summary>
        /// Returns Oid.Null when there is no context manager, so callers test IsNull instead of
        /// null.
        /// </summary>
        protected Oid AssetContext
        {
            get
            {
                if (ContextManager == null)
                {
                    return Oid.Null;
                }

                return ContextManager.AssetContext;
            }
        }

        /// <summary>
        /// A null type can never be added; the CanAlwaysAddFromDetailsPage toggle allows it at
        /// once, before any scope lookup.
        /// </summary>
        protected bool CanAdd(IAssetType newtype)
        {
            if (newtype == null)
            {
                return false;
            }

            if (Locator.Resolve<FeatureToggles>().CanAlwaysAddFromDetailsPage)
                return true;

            // Scope search order: for a type secured via a relation, with an asset context, the
            // context's asset type becomes the secured type and its scope relation gives the
            // scope. Otherwise the type's own scope relation is looked up first in the filter
            // bubbles, then on the context asset. Last comes the context manager's default scope.
            var scopeType = newtype;
            var scopeID = Oid.Null;
            if (newtype.SecureViaRelation != null && !AssetContext.IsNull)
            {
                scopeType = AssetContext.AssetType;
                scopeID = (Oid)DataRetriever.RetrieveValue(AssetContext, scopeType.SecurityScopeRelation);
            }
            else if (newtype.SecurityScopeRelation != null)
            {
                scopeID = FilterBubbleContext.GetFirstContextOidForAssetType(newtype.SecurityScopeRelation.RelatedAssetType);

                if (scopeID.IsNull && !AssetContext.IsNull && AssetContext.AssetType.SecurityScopeRelation != null)
                    scopeID = (Oid)DataRetriever.RetrieveValue(AssetContext, AssetContext.AssetType.SecurityScopeRelation);
            }

            if (scopeID.IsNull && ContextManager != null)
                scopeID = ContextManager.DefaultScope;

            // UseViewPermissionsForUpdate skips the privilege check in the overload below.
            return CanAdd(scopeType, scopeID, newtype.UseViewPermissionsForUpdate);
        }

        /// <summary>
        /// Checks run in order: update privileges unless view permissions are used, then, only with
        /// CheckScopeSecurity on, the type's update rights on the scope. No required rights passes;
        /// required rights with a null scope fails.
        /// </summary>
        private bool CanAdd(IAssetType securedByType, Oid scopeOid, bool checkViewPermissions)
        {
            if (!checkViewPermissions && !Global.Services.CurrentPrivileges.HasAll(securedByType.UpdatePrivileges))
                return false;

            if (!Settings.CheckScopeSecurity)
                return true;

            var rights = securedByType.ActualUpdateRights;
            if (rights.Count == 0)
                return true;

            if (scopeOid.IsNull)
                return false;

            return Global.Services.GetEffectiveRights(scopeOid).HasAll(rights);
        }

        /// <summary>
        /// Returns the first Oid for which AssetType.Is(assetType) holds, or Oid.Null; each element
        /// is cast to Oid, so other element types throw.
        /// </summary>
        private static Oid FindFirstOidOfType(System.Collections.IEnumerable oids, IAssetType assetType)
        {
            foreach (Oid oid in oids)
            {
                if (oid.AssetType.Is(assetType))
                    return oid;
            }

            return Oid.Null;
        }

        public IUrlResolver UrlResolver { protected get; set; }
    }
}
