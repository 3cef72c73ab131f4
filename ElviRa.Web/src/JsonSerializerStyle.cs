/*
 * Named JSON serializer styles, each passed to IJsonSerializer to choose its settings.
 */
namespace ElviRa.Web;

public enum JsonSerializerStyle
{
    WebApiStyle,
    FullCaseWebApiStyle,
    MvcStyle,
    ImportStyle,
    ProfileConfigurationStyle,
    PublishedPayloadStyle
}
