/*
 * H1 heading control; the string constructor forwards its cssclass argument to the base
 * constructor.
 */
using System.Web.UI;

namespace ElviRa.Web.Controls
{
	public class V1H1 : V1ControlRenderer
	{
		public V1H1() { }

		public V1H1(string cssclass) : base(cssclass) { }

		protected override HtmlTextWriterTag Tag
		{
			get
			{
				return HtmlTextWriterTag.H1;
			}
		}
	}
}
