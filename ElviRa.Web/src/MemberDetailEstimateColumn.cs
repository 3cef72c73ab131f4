/*
 * Member column that sums detail estimate over owned non-dead workitems matching $Scope, $Timebox
 * and $Team. When defects are hidden, it keeps only items whose ParentAndMe asset type is Story.
 */
using ElviRa.Web.Controls;

namespace ElviRa.Web {
	public class MemberDetailEstimateColumn : MemberDetailEstimateColumnBase {

		public MemberDetailEstimateColumn(Profile.IProfile config) : base(config) {
			DetailEstimateAttributeDefinition = Meta.GetAttributeDefinition(DefectsAreVisible()
				? "Member.OwnedWorkitems[Scope=$Scope;Timebox=$Timebox;Team=$Team;AssetState!='Dead'].DetailEstimate.@Sum"
				: "Member.OwnedWorkitems[ParentAndMe.AssetType='Story';Scope=$Scope;Timebox=$Timebox;Team=$Team;AssetState!='Dead'].DetailEstimate.@Sum");
			Selection.Add(DetailEstimateAttributeDefinition);
		}

	}
}
