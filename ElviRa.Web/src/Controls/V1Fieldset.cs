/*
 * Renders a fieldset element whose legend is created lazily.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
    public class V1Fieldset : V1ControlRenderer
    {
        public V1Fieldset() {}
        public V1Fieldset(string cssclass) : base(cssclass) {}

        protected override HtmlTextWriterTag Tag
        {
            get { return HtmlTextWriterTag.Fieldset; }
        }

        public V1Legend Legend
        {
            get
            {
                // The legend is created on first access and prepended, so it comes before any
                // child controls, whenever those were added. Later accesses return the same
                // instance.
                if (_legend == null) {
                    _legend = new V1Legend();
                    PrependControl(_legend);
                }
                return _legend;
            }
        }

        private V1Legend _legend;
    }
}
