/*
 * A span with the "error" class that shows an asterisk, titled with the localized required-field
 * tooltip.
 */
namespace ElviRa.Web.Controls
{
	public class RequiredIndicator : V1Span
	{
		public RequiredIndicator() : base("error")
		{
			Attributes.Add("title", Global.Loc.Resolve("RequiredField'Tooltip"));
			AddControl("*");
		}
	}
}
