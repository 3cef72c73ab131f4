/*
 * Member column that sums allocated detail estimate over owned non-dead workitems filtered by
 * $Team, $Timebox and $Scope. When defects are hidden, it counts only items whose ParentAndMe
 * asset type is Story. Capacity handling comes from the base class, and tooltips use the
 * AllocatedDetailEstimate prefix.
 */
namespace ElviRa.Web
{
	public class MemberAllocatedDetailEstimate : MemberDetailEstimateColumnBase {
		public MemberAllocatedDetailEstimate(Profile.IProfile config) : base(config) {
			DetailEstimateAttributeDefinition = Meta.GetAttributeDefinition(DefectsAreVisible()
				? "Member.OwnedWorkitems[AssetState!='Dead';Team=$Team;Timebox=$Timebox;Scope=$Scope].AllocatedDetailEstimate.@Sum"
				: "Member.OwnedWorkitems[ParentAndMe.AssetType='Story';AssetState!='Dead';Team=$Team;Timebox=$Timebox;Scope=$Scope].AllocatedDetailEstimate.@Sum");
			Selection.Add(DetailEstimateAttributeDefinition);
		}

		protected override string ToolTipPrefix
		{
			get { return "AllocatedDetailEstimate"; }
		}
	}
}
