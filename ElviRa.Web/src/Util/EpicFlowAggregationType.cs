/*
 * ValueScale carries an EnumAttributeDefinition pointing at Epic.Value, while EpicCount carries
 * none.
 */
namespace ElviRa.Web.Util
{
	public enum EpicFlowAggregationType
	{
		EpicCount,
		[EnumAttributeDefinition("Epic.Value")]
		ValueScale
	}
}
