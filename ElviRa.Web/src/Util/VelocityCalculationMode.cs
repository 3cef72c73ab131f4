/*
 * Low, Average or High; ProjectedVelocityCalculationCustomization stores one alongside a period
 * count.
 */
namespace ElviRa.Web.Util
{
	public enum VelocityCalculationMode
	{
		Low,
		Average,
		High
	}
}
