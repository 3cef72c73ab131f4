/*
 * Member column that compares allocated detail estimate with capacity over every timebox whose
 * state is Active, instead of one $Timebox. Both sums keep only non-dead items and filter on
 * Timebox.AssetState='Active' and $Scope.
 */
namespace ElviRa.Web
{
	public class MemberSummaryAllocatedDetailEstimate : CapacityAwareDetailEstimateColumn {

		public MemberSummaryAllocatedDetailEstimate(Profile.IProfile config) : base(config) {
			AssetTypes = new AssetTypeSelection("Member", Meta);
			if (CapacitiesAreVisible()) {
				CapacityAttributeDefinition = Meta.GetAttributeDefinition("Member.Capacities[AssetState!='Dead';Timebox.AssetState='Active';Scope=$Scope;Team=$Team].Value.@Sum");
				Selection.Add(CapacityAttributeDefinition);
			}
			// Unlike the capacity sum, the estimate sum has no $Team term. When defects are
			// hidden, only items whose ParentAndMe type is Story count.
			DetailEstimateAttributeDefinition = Meta.GetAttributeDefinition(DefectsAreVisible()
				? "Member.OwnedWorkitems[AssetState!='Dead';Timebox.AssetState='Active';Scope=$Scope].AllocatedDetailEstimate.@Sum"
				: "Member.OwnedWorkitems[ParentAndMe.AssetType='Story';AssetState!='Dead';Timebox.AssetState='Active';Scope=$Scope].AllocatedDetailEstimate.@Sum");
			Selection.Add(DetailEstimateAttributeDefinition);
		}

		protected override string ToolTipPrefix
		{
			get { return "AllocatedDetailEstimate"; }
		}
	}
}
