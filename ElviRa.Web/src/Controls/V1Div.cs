/*
 * A div element with an optional class; the parameterless constructor passes a null class.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls {
	public class V1Div : V1Element {
		public V1Div() : this(null) {}
        public V1Div(string cssclass) : base(HtmlTextWriterTag.Div, cssclass) {}
    }

}
