/*
 * Builds a three-part action bar: left, center and right cells of one table row, inside a
 * container div. Callers fill the cells through the three Add methods before rendering. At render
 * time, any cell that is still empty gets a non-breaking space, so every cell has content.
 */
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
namespace ElviRa.Web.Gadgets
{
    public class ActionBar : IRenderable
    {
        private readonly IRenderable _actionBarDiv;
        private readonly GridCell _leftCell;
        private readonly GridCell _centerCell;
        private readonly GridCell _rightCell;

        public ActionBar()
        {
            var table = new GridTable("actionbar");
            var row = table.NewRowInDefaultBody();
            _leftCell = row.NewCell("l");
            _centerCell = row.NewCell("cl");
            _rightCell = row.NewCell("r");
            _actionBarDiv = new V1Div("actionbar-container") { table };
        }

        public void AddLeftControl(IRenderable content)
        {
             _leftCell.AddControl(content);
        }

        public void AddCenterControl(IRenderable content)
        {
            _centerCell.AddControl(content);
        }

        public void AddRightControl(IRenderable content)
        {
            _rightCell.AddControl(content);
        }

        /// <summary>
        /// Padding is added here rather than in the constructor, so a cell that receives controls
        /// before rendering never carries the filler.
        /// </summary>
        public void Render(HtmlTextWriter writer)
        {
            if (!_leftCell.HasControls)
            {
                _leftCell.AddControl("&nbsp;");
            }
            if (!_centerCell.HasControls)
            {
                _centerCell.AddControl("&nbsp;");
            }
            if (!_rightCell.HasControls)
            {
                _rightCell.AddControl("&nbsp;");
            }
            _actionBarDiv.Render(writer);
        }
    }
}
