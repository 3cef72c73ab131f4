/*
 * Required is the zero value, so an unset status reads as Required.
 */
namespace ElviRa.Web.Util
{
	public enum TermsOfUseStatus
	{
		Required,
		NotRequired
	}
}
