/*
 * Default, Inline or Stub rendering, with Default as the zero value.
 */
namespace ElviRa.Web.Util
{
	public enum RenderMode
	{
		Default,
		Inline,
		Stub
	}
}
