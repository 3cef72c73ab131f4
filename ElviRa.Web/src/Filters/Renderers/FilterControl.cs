/*
 * Pairs a label with an input and renders them in order. The base class puts the label first, and
 * InputFirstLabelControl puts the input first.
 */
using System.Web.UI;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Filters.Renderers {
    public class FilterControl : IFilterControl {
        /// <summary>
        /// Defaults to an empty container, so Render still works when a renderer leaves the label
        /// unset. Input has no default and must be assigned.
        /// </summary>
        private IRenderable _label = new V1Container();

        public IRenderable Label {
            get { return _label; }
            set { _label = value; }
        }

        public IRenderable Input { get; set; }

        public virtual void Render(HtmlTextWriter writer) {
            Label.Render(writer);
            Input.Render(writer);
        }
    }

    public class InputFirstLabelControl : FilterControl {
        public override void Render(HtmlTextWriter writer) {
            Input.Render(writer);
            Label.Render(writer);
        }
    }
}
