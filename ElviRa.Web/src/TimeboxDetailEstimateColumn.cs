/*
 * Timebox column that sums detail estimate over non-dead workitems for $Scope and $Team. When
 * defects are hidden, it counts only items whose ParentAndMe type is Story. When Capacity is
 * visible, it also compares the estimate with the timebox's capacity sum.
 */
namespace ElviRa.Web
{
	public class TimeboxDetailEstimateColumn : CapacityAwareDetailEstimateColumn {

		public TimeboxDetailEstimateColumn(Profile.IProfile config) : base(config) {

			AssetTypes = new AssetTypeSelection("Timebox", Meta);

			DetailEstimateAttributeDefinition = Meta.GetAttributeDefinition(DefectsAreVisible()
				? "Timebox.Workitems[AssetState!='Dead';Scope=$Scope;Team=$Team].DetailEstimate.@Sum"
				: "Timebox.Workitems[ParentAndMe.AssetType='Story';AssetState!='Dead';Scope=$Scope;Team=$Team].DetailEstimate.@Sum");
			Selection.Add(DetailEstimateAttributeDefinition);

			if (CapacitiesAreVisible()) {
				CapacityAttributeDefinition = Meta.GetAttributeDefinition("Timebox.Capacities[AssetState!='Dead';Scope=$Scope;Team=$Team].Value.@Sum");
				Selection.Add(CapacityAttributeDefinition);
			}
		}

		public override string GetRawText(CellArguments args)
		{
			// A missing value reads as 0 and is formatted with the current culture's number
			// format; for example, 1234.5 becomes 1,234.50 in en-US.
			return args.Asset.GetAttributeValueOrDefault<double>(DetailEstimateAttributeDefinition, 0).ToString("N");
		}
	}

}
