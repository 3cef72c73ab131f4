/*
 * Member column that sums allocated detail estimate by $Timebox and $Scope, and its filter has no
 * $Team term. The capacity sum inherited from the base class still filters by team. When defects
 * are hidden, only items whose ParentAndMe type is Story count.
 */
namespace ElviRa.Web
{
	public class MemberTotalAllocatedDetailEstimate : MemberDetailEstimateColumnBase {

		public MemberTotalAllocatedDetailEstimate(Profile.IProfile config) : base(config) {
			DetailEstimateAttributeDefinition = Meta.GetAttributeDefinition(DefectsAreVisible()
				? "Member.OwnedWorkitems[AssetState!='Dead';Timebox=$Timebox;Scope=$Scope].AllocatedDetailEstimate.@Sum"
				: "Member.OwnedWorkitems[ParentAndMe.AssetType='Story';AssetState!='Dead';Timebox=$Timebox;Scope=$Scope].AllocatedDetailEstimate.@Sum");
			Selection.Add(DetailEstimateAttributeDefinition);
		}

		protected override string ToolTipPrefix
		{
			get { return "AllocatedDetailEstimate"; }
		}
	}
}
