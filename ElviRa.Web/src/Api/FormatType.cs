/*
 * Lists the API output formats XML, JSON and JSONX; Unknown is first, so default(FormatType) is
 * Unknown.
 */
namespace ElviRa.Web.Api;

public enum FormatType
{
	Unknown,
	XML,
	JSON,
	JSONX
}
