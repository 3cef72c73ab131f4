/*
 * H3 heading control; the string constructor forwards its cssclass argument to the base
 * constructor.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
	public class V1H3 : V1ControlRenderer
	{
		public V1H3() { }
		public V1H3(string cssclass) : base(cssclass) { }
		protected override HtmlTextWriterTag Tag
		{
			get
			{
				return HtmlTextWriterTag.H3;
			}
		}
	}
}
