/*
 * Restricts columns to Member assets. When Capacity is visible, it selects the member's non-dead
 * capacity sum for the same scope, team and timebox, and subclasses supply the estimate.
 */
namespace ElviRa.Web
{
	public class MemberDetailEstimateColumnBase : CapacityAwareDetailEstimateColumn {

		public MemberDetailEstimateColumnBase(Profile.IProfile config) : base(config) {
			AssetTypes = new AssetTypeSelection("Member", Meta);
			if (CapacitiesAreVisible()) {
				CapacityAttributeDefinition = Meta.GetAttributeDefinition("Member.Capacities[AssetState!='Dead';Scope=$Scope;Team=$Team;Timebox=$Timebox].Value.@Sum");
				Selection.Add(CapacityAttributeDefinition);
			}
		}

	}
}
