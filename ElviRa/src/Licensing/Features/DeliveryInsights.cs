/*
 * Grants only the DeliveryInsights name in the Named dimension, which both license managers deny.
 */
namespace ElviRa.Licensing.Features
{
	internal sealed class DeliveryInsights : FeatureBase
	{
		public DeliveryInsights()
		{
			_grantedLicenses.Add(Licensing.Managers.LicenseDimension.Named, new[] { "DeliveryInsights" });
		}
	}
}
