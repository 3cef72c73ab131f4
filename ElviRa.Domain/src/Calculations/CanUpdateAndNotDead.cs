/*
 * Updatable asset whose AssetState is below Dead, using the shared base predicate.
 */
namespace ElviRa.Domain.Calculations
{
	using ElviRa.Relational;

	public class CanUpdateAndNotDead : CanUpdateAndNotCrossAssetStateBoundary {
		protected override Expression AssetStateBoundary => _dead;
	}
}
