namespace ElviRa.Web
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using ElviRa.Meta;
    using ElviRa.Web.ControlManager;
    using ElviRa.Web.Controls;
    using ElviRa.Web.Settings;
	using ElviRa.Web.Util;

    /// <summary>
    /// Base type for every grid column. Equality and hashing use Name only, so two instances with
    /// the same Name count as the same column in collections.
    /// </summary>
    public class ColumnTerm
    {
        private string _title;

        protected static IBasePage BasePage
        {
            // Null when no page was stored under "Page" for the current request, or when it does
            // not implement IBasePage.
            get { return HttpContext.Current.Items["Page"] as IBasePage; }
        }

        protected static IMetaModel Meta
        {
            get { return Global.MetaModel; }
        }

        /// <summary>
        /// Returns a localized version of the columns title.
        /// If the title isn't an absolute string, it must be a
        /// AttributeDefinition Token, and tries to find the
        /// <see cref="AttributeDefinition.DisplayName"/> of
        /// that definition.  If there isn't an attribute definition
        /// with that Token, the lookup fails and the title string is
        /// returned unchanged.
        /// </summary>
        public virtual string Title
        {
            get
            {
                var title = string.Empty;
                // Any exception from the lookup, not just a missing token, falls back to the raw
                // stored title.
                try
                {
                    title = Meta.GetAttributeDefinition(_title).DisplayName;
                }
                catch
                {
                    title = _title;
                }
                return title;
            }
            set { _title = value; }
        }

        public string Name { get; set; }

        public virtual Justification Justification
        {
            get { return Justification.Left; }
        }

        /// <summary>
        /// Is the column sortable by clicking on the title.  This is the
        /// widget level sortable flag, as (a) the column must be the
        /// major sort for the Query it appears in to be sortable by
        /// clicking on the title, and (b) the underlying data <i>must</i>
        /// support sorting.  It is a verification for (b) that the
        /// <seealso cref="ApplySort"/> method exists
        /// </summary>
        public virtual bool IsSortable
        {
            get { return false; }
        }

        public virtual bool IsEditable
        {
            get { return false; }
        }

		/// <summary>
		/// Per-cell override point. The default ignores the cell and returns the column-wide
		/// IsEditable.
		/// </summary>
		public virtual bool GetIsEditable(CellArguments args) {
			return IsEditable;
    }

        /// <summary>
        /// Must contain data for a non null response.
        /// </summary>
        public virtual bool IsRequired
        {
            get { return false; }
        }
        /// <summary>
        /// Indicates whether or not this column should be shown in the export grid.
        /// Columns that are simply text representations of underlying query data should
        /// not be shown in the Excel export, however certain columns (such as one that
        /// shows retrievable attachments) should be shown.
        /// </summary>
        public virtual bool IsExportable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// For columns rendering buttons / non textual elements we don't
        /// want to show titles.
        /// </summary>
        public virtual bool ShowTitle
        {
            get { return true; }
        }

        public AssetTypeSelection AssetTypes { get; protected set; }

        /// <summary>
        /// Used to determine which register which attributes of Asset
        /// needs to be added to query because they are used in the ColumnTerm.
        /// Should always be overridden for complex Columns, and those
        /// that are based upon Predicates.
        /// </summary>
        public AttributeSelection Selection { get; protected set; }
        public virtual AttributeSelection GetNeededAttributes(IControlManager controlManager)
        {
            return AttributeSelection.Empty;
        }

        /// <summary>
        /// Filters Selection to definitions whose AssetType equals the given type exactly. A
        /// subtype or base type does not match, and no match gives an empty selection.
        /// </summary>
        public AttributeSelection this[IAssetType type]
        {
            get
            {
                var types = new AttributeSelection();
                foreach (var d in Selection)
                    if (d.AssetType == type)
                        types.Add(d);
                return types;
            }
        }

        /// <summary>
        /// Get the attributes needed to successfuly start a filtering operation
        /// on items of the specified AssetType.
        /// </summary>
        public virtual AttributeSelection GetFilterSelection(IAssetType type)
        {
            return this[type];
        }

        public ColumnTerm()
        {
            Selection = new AttributeSelection();
            AssetTypes = new AssetTypeSelection();
        }

        /// <returns>
        /// A non-null value IFF <see cref="IsExportable"
        /// /> is true.
        /// </returns>
        public virtual string GetStringValue(CellArguments args)
        {
            return null;
        }

        /// <returns>
        /// A rich object suitable for use in Excel.
        /// A non-null value only IF <see cref="IsExportable"
        /// /> is true.
        /// </returns>
        public virtual object GetExportValue(CellArguments args)
        {
            return null;
        }

        /// <returns>
        /// The type of object for use in Excel.
        /// A non-null value only IF <see cref="IsExportable"
        /// /> is true.
        /// </returns>
        public virtual System.Type GetExportValueType(CellArguments args)
        {
            return null;
        }

        /// <remarks>
        /// Returns the object used internally.
        /// If the column is showing a string representation of a Number, for
        /// example, this will return an Integer
        /// </remarks>
        public virtual object GetValue(CellArguments args)
        {
            return null;
        }
        /// <remarks>
        /// Returns a string, exactly as the user would enter the data into a
        /// rich-text field, with carriage returns.
        /// </remarks>
        public virtual string GetRawText(CellArguments args)
        {
            return null;
        }

        public virtual V1ControlRenderer GetCellContents(CellArguments args)
        {
            // A column with an empty Selection renders an empty container rather than a control.
            return Selection.Count > 0 ? GetControlFromDefinition(Selection[0], args) : new V1Container();
        }

        protected V1ControlRenderer GetControlFromDefinition(IAttributeDefinition def, CellArguments args)
        {
            var renderMode = CalculateRenderModeFor(args.ControlMode);
            var asset = args.Asset;
            // Marks the row as holding an editable cell before building the control, so the flag
            // is set even for cells whose control ends up read-only by other rules.
            if(FieldIsEditable(renderMode, asset))
            {
                OnRenderedEditableCell(args);
            }

            return Global.ControlManager.GetRenderableControl(def, asset, renderMode, args.PendingUpdates, args.List);
        }

        /// <summary>
        /// Editable only when the asset is not read-only and the mode is Edit or Close. Add maps to
        /// Edit through CalculateRenderModeFor.
        /// </summary>
        public bool FieldIsEditable(ControlInfo.RenderMode renderMode, Asset asset)
        {
            return !Helper.IsAssetReadOnly(asset) && (renderMode == ControlInfo.RenderMode.Edit || renderMode == ControlInfo.RenderMode.Close);
        }

        protected ControlInfo.RenderMode CalculateRenderModeFor(ControlMode controlMode)
        {
            // Add and Edit both render as Edit. Close has its own mode, and every other mode falls
            // back to ReadOnly.
            if(controlMode == ControlMode.Add || controlMode == ControlMode.Edit)
                return ControlInfo.RenderMode.Edit;

            if(controlMode == ControlMode.Close)
                return ControlInfo.RenderMode.Close;

            return ControlInfo.RenderMode.ReadOnly;
        }
        /// <remarks>
        /// 
        /// Columns which are marked as <see cref="IsEditable"/> should have an updater registered with the ScriptSite for DoZoneUpdates.
        /// </remarks>
        public virtual V1ControlRenderer GetCellContents(CellArguments args, IAttributeDefinition d)
        {
            return GetControlFromDefinition(d, args);
        }

        public virtual IAttribute GetAttribute(CellArguments args, Asset a)
        {
            if (Selection.Count <= 0)
                return null;
            // Only the first selected definition is read. Any further entries in Selection are
            // ignored here.
            return a.GetAttribute(Selection[0]);
        }

        public virtual string GetDataType(CellArguments args)
        {
            return string.Empty;
        }

        public virtual ColumnSelection.ColumnSort GetSort(IQuery2 query)
        {
            return ColumnSelection.ColumnSort.None;
        }

        public virtual void ApplySort(Order dir, IQuerySettings qs)
        {
            // Uses only the first entry of Selection, so this needs a non-empty Selection.
            ApplySort(Selection[0], dir, qs);
        }

        protected void ApplySort(IAttributeDefinition def, Order dir, IQuerySettings qs) {
            // In the case of MergedAssetStorageAttributes, we use the
            // bottom level AttributeDefinition for sorting instead of
            // the Merged one.  The merged definition, as it stands
            // today, cannot be used for sorting...
            if(def.Base != null) {
                def = def.Base;
            }
            // Now, traverse the Query Settings hierarchy recursively,
            // as often as necessary to correctly apply the sort to the
            // deepest Query in the hierarchy.  Managing the WI-Detail
            // sub-query is the most common usecase here.
            while (qs != null) {
                var qt = QuerySettingsBuilder.QueryAssetType(qs, Global.MetaModel);
                // Matches in either direction, so a sort on a base-type attribute still applies to
                // a query over a subtype, and the reverse.
                if (def.AssetType.Is(qt) || qt.Is(def.AssetType)) {
                    var ob = OrderBy.FromToken(qs.OrderByToken, Global.MetaModel);
                    // Makes def the major sort and rewrites the token. The 3 is passed through to
                    // MajorSort unchanged.
                    qs.OrderByToken = ob.MajorSort(def, dir, 3).Token;
                }
                // Only the first sub-query is followed at each level. Sibling sub-queries are
                // never sorted.
                qs = qs.SubQueries.FirstOrDefault();
            }
        }

        public string Token { get; protected set; }
        public virtual bool IsFilterable { get { return true; } }

        public virtual string GetToken(CellArguments args) { return Token; }

        public override bool Equals(object obj)
        {
            var col = obj as ColumnTerm;
            return (col != null) && (Name == col.Name);
        }

        public static bool operator ==(ColumnTerm a, ColumnTerm b)
        {
            // Casts to object so the null checks do not recurse into this operator. Two nulls are
            // equal; a null and a non-null are not.
            if (((object)a == null) || ((object)b == null))
                return ((object)a == null) && ((object)b == null);
            return a.Equals(b);
        }

        public static bool operator !=(ColumnTerm a, ColumnTerm b)
        {
            return !(a == b);
        }


        public override int GetHashCode()
        {
            // Throws when Name is null, although Equals treats two null Names as equal.
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Token;
        }

        protected static string AssetDisplayName(Asset a)
        {
            // Fallback order is name, then short name, then ID, then the literal "Unknown". The
            // first attribute the asset type defines wins, even if its value is empty.
            IAttribute name = null, shorty = null, id = null;
            if (a.AssetType.NameAttribute != null)
                name = a.GetAttribute(a.AssetType.NameAttribute);
            if (a.AssetType.ShortNameAttribute != null)
                shorty = a.GetAttribute(a.AssetType.ShortNameAttribute);
            if (a.AssetType.IDAttribute != null)
                id = a.GetAttribute(a.AssetType.IDAttribute);
            if (name != null)
                return name.Value.ToString();
            if (shorty != null)
                return shorty.Value.ToString();
            if (id != null)
                return id.Value.ToString();
            return "Unknown";
        }

        protected void ThrowNotSupported()
        {
            // Frame 1 is the caller, so the message names the unsupported member that called this,
            // for example "DropDownColumn.GetRawText (%Priority)".
            var m = new StackFrame(1).GetMethod();
            var name = m.Name;
            throw new NotSupportedException(string.Format("{0}.{1} ({2})", GetType().Name, name, Name));
        }

        protected static Asset RetrieveSingleAsset(Oid o, AttributeSelection sel)
        {
            var query = new Query2(o) {Selection = sel};
            var result = Global.ServicesFrontEnd.Retrieve(query);
            // Zero matches and multiple matches both return null rather than throwing.
            if(result.Assets.Count != 1)
                return null;
            return result.Assets[0];
        }

        protected void OnRenderedEditableCell(CellArguments args)
        {
            args.SetAnyIsEditable();
        }

        protected Predicates.PredicateArguments CreatePredicateArguments(CellArguments args)
        {
            return new Predicates.PredicateArguments
                {
                    Asset = args.Asset,
                    Source = args.Control
                };
        }

        /// <summary> Tells you what kind of objectto expect when using "GetExportValue()" on an IAttributeDefntion
        /// </summary>
        /// <param name="attribdef"></param>
        /// <returns>the type of object expected from "GetExportValue()". Will be in the range of values expected by the Excel client api</returns>
        protected Type GetExportValueTypeFromAttributeDefinition(IAttributeDefinition attribdef) 
        {
            // Maps each attribute kind to the CLR type GetExportValue yields. Any kind not listed
            // throws MetaException.
            return attribdef.AttributeType switch
            {
                AttributeType.Boolean => typeof(bool),
                AttributeType.Numeric => typeof(double),
                AttributeType.Date => typeof(DateTime),
                AttributeType.Duration => typeof(Duration),
                AttributeType.Text => typeof(string),
                AttributeType.LongText => typeof(ElviRa.Web.Util.LongTextExport),
                AttributeType.Relation => typeof(Oid),
                AttributeType.Rank => typeof(Rank),
                AttributeType.AssetType => typeof(IAssetType),
                AttributeType.Opaque => typeof(object),
                AttributeType.Guid => typeof(Guid),
                AttributeType.Password => typeof(object),
                AttributeType.State => typeof(long),
                AttributeType.LocalizerTag => typeof(string),
                _ => throw new MetaException("Unsupported AttributeType ", attribdef.AttributeType.ToString()),
            };
        }

        protected String GetStringValueFromAttributeDefinition(IAttributeDefinition def, CellArguments args)
        {
            return Global.ControlManager.GetExport(def, args.Asset, ControlInfo.RenderMode.ReadOnly, args.PendingUpdates, args.List);
        }

        protected object GetValueFromAttributeDefinition(IAttributeDefinition def, CellArguments args)
        {
            return Global.ControlManager.GetExportData(def, args.Asset, ControlInfo.RenderMode.ReadOnly, args.PendingUpdates, args.List);
        }

        public bool HasCustomRichTextAttribute()
        {
            foreach (var sel in Selection)
            {
                if (sel.IsCustom && sel.AttributeType == AttributeType.LongText)
                    return true;
            }
            return false;
        }

        public virtual void ModifyQuery(IQuery2 query) { }

    }
}
