/*
 * Base for centered columns that show a summed detail estimate to two decimals. When the Capacity
 * asset type is visible, it also compares that estimate with a capacity sum. Subclasses set
 * DetailEstimateAttributeDefinition, and optionally CapacityAttributeDefinition, in their
 * constructors and add them to the selection. GetCellContents, GetStringValue and GetExportValue
 * then read those values, and ToolTipPrefix lets subclasses change the tooltip key.
 */
using System;
using ElviRa.Web.Controls;

namespace ElviRa.Web
{
	public abstract class CapacityAwareDetailEstimateColumn : CustomColumnTerm 
	{
		private static string DetailEstimateFormat = "0.00";

		public CapacityAwareDetailEstimateColumn(Profile.IProfile config) : base(config) {
			Title = "ColumnTitle'DetailEstimate";
		}

		public override Justification Justification
		{
			get { return Justification.Center; }
		}

		protected IAttributeDefinition DetailEstimateAttributeDefinition { get; set; }
		protected IAttributeDefinition CapacityAttributeDefinition { get; set; }

		public override V1ControlRenderer GetCellContents(CellArguments args)
		{
			V1Span span = new V1Span("ValueLabel");
			string estimateString = "";
			// Rows with a null oid, and null or DBNull estimates, render an empty label.
			if (!args.Asset.Oid.IsNull) {
				object estimateObj = args.Asset.GetAttribute(DetailEstimateAttributeDefinition).Value;
				if (estimateObj != null && !(estimateObj is System.DBNull)) {
					double estimate = (double)estimateObj;
					estimateString = estimate.ToString("0.00");
					// Capacity is read only when the Capacity type is visible, and a null or
					// DBNull capacity leaves the span with no tooltip or class.
					if (CapacitiesAreVisible()) {
						object capacityObj = args.Asset.GetAttribute(CapacityAttributeDefinition).Value;
						if (capacityObj != null && !(capacityObj is System.DBNull)) {
							double capacity = (double)capacityObj;
							// Only a strictly greater estimate counts as overworked. Estimate 12.5
							// against capacity 10 adds the overworked class, while 10 against 10
							// gets the OK tooltip.
							if (estimate > capacity) {
								span.AddClass("overworked");
								span.Attributes["title"] = Global.Loc.Resolve(String.Format("Capacity'Overworked'{0}'{1}'{2}", ToolTipPrefix, estimate.ToString(DetailEstimateFormat), capacity.ToString("0.00")));
							} else {
								span.Attributes["title"] = Global.Loc.Resolve(String.Format("Capacity'OK'{0}'{1}'{2}", ToolTipPrefix, estimate.ToString(DetailEstimateFormat), capacity.ToString("0.00")));
							}
						}
					}
				}
			}
			span.AddControl(estimateString);
			return span;
		}

		protected bool CapacitiesAreVisible() {
			return Global.Visibility.IsVisible(Meta.GetAssetType("Capacity"));
		}

		protected bool DefectsAreVisible() {
			return Global.Visibility.IsVisible(Meta.GetAssetType("Defect"));
		}

		protected virtual string ToolTipPrefix
		{
			get { return "DetailEstimate"; }
		}

		public override string GetStringValue(CellArguments args)
		{
			var result = string.Empty;

			var estimateObj = args.Asset.GetAttributeValue(DetailEstimateAttributeDefinition);

			if (estimateObj != null && !(estimateObj is DBNull))
			{
				var estimate = (double)estimateObj;
				result = estimate.ToString(DetailEstimateFormat);
			}

			return result;
		}

		public override object GetExportValue(CellArguments args) {
			return args.Asset.GetAttributeValue(DetailEstimateAttributeDefinition);
		}

	}
}
