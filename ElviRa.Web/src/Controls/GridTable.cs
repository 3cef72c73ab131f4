/*
 * Renders an HTML table in this order: optional column groups, a lazily created thead and tfoot,
 * any number of extra tbody sections, then one default tbody. Rows added without naming a section
 * go to the default body through Add, AddRowToDefaultBody or NewRowInDefaultBody. Add dispatches
 * on type, so builders can add rows, bodies, column groups, a head or a foot through one method,
 * and it throws for anything else. The table sets cellspacing and cellpadding to 0 and turns
 * Tooltip into a title attribute when those are not already set.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridTable : V1ControlRenderer
    {
        private GridHead _head;
        private GridFoot _foot;
        /// <summary>
        /// Created in both constructors and never replaced, so DefaultBody is never null.
        /// </summary>
        private readonly GridBody _defaultBody;
        private List<GridColumnCollection> _columnGroups = new List<GridColumnCollection>();
        private readonly GridBodyCollection _bodies = new GridBodyCollection();

		public GridTable(string cssclass) : base(cssclass) {
            _defaultBody = new GridBody(this);
        }

		public GridTable() {
            _defaultBody = new GridBody(this);
        }

        public GridBody DefaultBody { get { return _defaultBody; } }

        /// <summary>
        /// Reads the default body's rows only. The setter appends each given row and does not
        /// remove existing ones.
        /// </summary>
        public GridRowCollection Rows
        {
            get { return DefaultBody.Rows; }
            set
            {
                foreach (var row in value) DefaultBody.AddRow(row);
            }
        }

        /// <summary>
        /// Counts cells over default-body rows, the head and the foot, but not the extra bodies.
        /// Reading Head and Foot here creates them if absent, which is harmless because empty
        /// sections are not rendered.
        /// </summary>
        public int MaximumCells
        {
            get
            {
                int max = 0;
                foreach(GridRow row in Rows)
                {
                    if (row.Cells.Count > max) max = row.Cells.Count;
                }
                max = Math.Max(Math.Max(Head.MaximumCells, Foot.MaximumCells), max);
                return max;
            }
        }
        /// <summary>
        /// Adds a row to the tablebody
        /// </summary>
        public void AddRowToDefaultBody(GridRow row)
        {
            DefaultBody.AddRow(row);
        }

        public void AddColumnGroup(GridColumnCollection columnGroupCollection)
        {
            // Each col is given this table before the group is stored.
            columnGroupCollection.ForEach(x => x.Table = this);
            _columnGroups.Add(columnGroupCollection);
        }

        public override void Add(object control)
        {
            if(control==null) throw new ArgumentNullException("grid table add control may not be null");
            if(control is GridRow)
            {
                AddRowToDefaultBody((GridRow)control);
                return;
            }
            if(control is GridBody)
            {
                AddBody((GridBody)control);
                return;
            }
            if(control is GridColumnCollection)
            {
                AddColumnGroup((GridColumnCollection)control);
                return;
            }
            // An added head or foot replaces any existing one as it is; its own Table is not
            // changed.
            if(control is GridHead)
            {
                _head = (GridHead)control;
                return;
            }
            if(control is GridFoot)
            {
                _foot = (GridFoot)control;
                return;
            }
            // Other types are rejected rather than added as plain children.
            throw new InvalidOperationException("Unable to add object of type '" + control.GetType().Name + "' to grid table");
        }

        public GridRow NewRowInDefaultBody()
        {
            GridRow row = new GridRow();
            AddRowToDefaultBody(row);
            return row;
        }

        public GridRow NewRowInDefaultBody(string cssclass)
        {
            GridRow row = new GridRow(cssclass);
            AddRowToDefaultBody(row);
            return row;
        }

        /// <summary>
        /// The head and foot are dropped and recreated on next access. Extra bodies are emptied but
        /// kept, so they still render as empty tbody elements.
        /// </summary>
        public void Clear()
        {
            ClearControls();
            _head = null;
            _foot = null;
            _columnGroups.Clear();
            _defaultBody.Clear();
            foreach (GridBody body in _bodies) body.Clear();
        }

        /// <summary>
        /// Created on first read and bound to this table.
        /// </summary>
        public GridHead Head { get { return _head ?? (_head = new GridHead(this)); } }

        public GridFoot Foot { get { return _foot ?? (_foot = new GridFoot(this)); } }

        public GridBody NewBody()
        {
            GridBody body = new GridBody(this);
            AddBody(body);
            return body;
        }

        public void AddBody(GridBody body)
        {
            _bodies.Add(body);
            body.Table = this;
        }

        /// <summary>
        /// Attributes that are already set win. cellspacing and cellpadding default to "0", and
        /// title is filled from Tooltip only when Tooltip is non-empty.
        /// </summary>
        protected override void PreRenderBeginTag(HtmlTextWriter writer)
        {
            if (!Attributes.ContainsKey("cellspacing"))
            {
                Attributes.Add("cellspacing", "0");
            }
            if (!Attributes.ContainsKey("cellpadding"))
            {
                Attributes.Add("cellpadding", "0");
            }
            if (!Attributes.ContainsKey("title") && !string.IsNullOrEmpty(Tooltip))
            {
                Attributes.Add("title", Tooltip);
            }
            base.PreRenderBeginTag(writer);
        }

        public string Tooltip { get; set; }

        /// <summary>
        /// The head and foot render only if they hold children. The tfoot comes before every tbody,
        /// as HTML 4 requires, and the default body comes last among the bodies, after any added
        /// through NewBody or AddBody. Plain children are written after all sections.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
		{
			foreach (GridColumnCollection col in _columnGroups) col.Render(writer);
			if (_head != null && _head.HasControls) _head.Render(writer);
			if (_foot != null && _foot.HasControls) _foot.Render(writer);
			foreach (GridBody body in _bodies) body.Render(writer);
			_defaultBody.Render(writer);
			RenderChildren(writer);
		}
        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Table; }
        }
    }
}
