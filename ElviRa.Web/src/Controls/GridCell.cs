using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class GridCell : V1ControlRenderer
    {
        public GridCell()
        {
        }

        public GridCell(string cssclass) : base(cssclass)
        {
        }
        /// <summary>
        /// Text to be written into cell as part of rendering (after construction)
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Convenience setter that replaces the cell content.
        /// </summary>
        public IRenderable Contents
        {
            set
            {
                ClearControls();
                AddControl(value);
            }
        }

        public GridRow Row { get; set; }

        /// <summary>
        /// Throws NullReferenceException when the cell has not been added to a row.
        /// </summary>
        public GridTable Table
        {
            get { return Row.Table; }
        }

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Td; }
        }

        /// <summary>
        /// Text is written raw, without HTML encoding, after any child controls.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            writer.Write(Text);
        }
    }
}
