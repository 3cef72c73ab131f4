/*
 * Updatable asset whose AssetState is below Closed, using the shared base predicate.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Relational;

	public class CanUpdateAndNotClosed : CanUpdateAndNotCrossAssetStateBoundary {
		protected override Expression AssetStateBoundary => _closed;
	}
}
