/*
 * Shows a timebox's summed primary workitem estimate, to two decimals, in a centered label. Its
 * tooltip lists the story count and, when those types are visible, the defect and test set counts.
 * The constructor always selects the estimate and story count, but selects the defect and test set
 * counts only when those types are visible. GetCellContents checks visibility again before reading
 * each optional count, because those definitions stay null when they were not selected. Every sum
 * and count excludes dead items and filters by $Scope and $Team.
 */
using System;
using System.Text;
using ElviRa.Web.Controls;

namespace ElviRa.Web {
	public class TimeboxEstimateColumn : CustomColumnTerm {
		private IAttributeDefinition _estimateAttributeDefinition;
		private IAttributeDefinition _storyCountAttributeDefinition;
		private IAttributeDefinition _defectCountAttributeDefinition;
		private IAttributeDefinition _testSetCountAttributeDefinition;

		public TimeboxEstimateColumn(Profile.IProfile config) : base(config) {
			AssetTypes = new AssetTypeSelection("Timebox", Meta);


			// Adding to the overall Selection attribute set
			_storyCountAttributeDefinition = Global.MetaModel.GetAttributeDefinition("Timebox.Workitems:Story[AssetState!='Dead';Scope=$Scope;Team=$Team].@Count");
			Selection.Add(_storyCountAttributeDefinition);

			_estimateAttributeDefinition = Global.MetaModel.GetAttributeDefinition("Timebox.Workitems:PrimaryWorkitem[AssetState!='Dead';Scope=$Scope;Team=$Team].Estimate.@Sum");
			Selection.Add(_estimateAttributeDefinition);

			if (DefectsAreVisible()) {
				_defectCountAttributeDefinition = Global.MetaModel.GetAttributeDefinition("Timebox.Workitems:Defect[AssetState!='Dead';Scope=$Scope;Team=$Team].@Count");
				Selection.Add(_defectCountAttributeDefinition);
			}

			if (TestSetsAreVisible()) {
				_testSetCountAttributeDefinition = Global.MetaModel.GetAttributeDefinition("Timebox.Workitems:TestSet[AssetState!='Dead';Scope=$Scope;Team=$Team].@Count");
				Selection.Add(_testSetCountAttributeDefinition);
			}
			// End of Adding to the overall Selection attribute set

			Title = "ColumnTitle'EstimateTotal";
		}

		public override V1ControlRenderer GetCellContents(CellArguments args) {
			V1Span span = new V1Span("ValueLabel");
			string estimateString = "";
			object estimateObj = args.Asset.GetAttribute(_estimateAttributeDefinition).Value;
			// A null or DBNull estimate renders an empty label with no tooltip.
			if (estimateObj != null && !(estimateObj is System.DBNull)) {
				estimateString = ((double)estimateObj).ToString("0.00");
				// Setting up tooltip
				var storyCount = 0;
				object storyCountObj = args.Asset.GetAttribute(_storyCountAttributeDefinition).Value;
				if (storyCountObj != null && !(storyCountObj is System.DBNull)) {
					// Counts arrive as double and are truncated to int, so 3.0 shows as 3, and a
					// missing count shows as 0.
					storyCount = (int)((double)storyCountObj);
				}
				var sb = new StringBuilder();
				// Each part is a localization key that ends in its count, such as
				// Tooltip'Estimate'Timebox'Stories'3, and the parts are joined with "; ".
				sb.Append(Global.Loc.Resolve(string.Format("Tooltip'Estimate'Timebox'Stories'{0}", storyCount)));

				if (DefectsAreVisible()) {
					sb.Append("; ");
					var defectCount = 0;
					object defectCountObj = args.Asset.GetAttribute(_defectCountAttributeDefinition).Value;
					if (defectCountObj != null && !(defectCountObj is System.DBNull)) {
						defectCount = (int)((double)defectCountObj);
					}
					sb.Append(Global.Loc.Resolve(string.Format("Tooltip'Estimate'Timebox'Defects'{0}", defectCount)));
					
				}

				if (TestSetsAreVisible()) {
					sb.Append("; ");
					var testSetCount = 0;
					object testSetCountObj = args.Asset.GetAttribute(_testSetCountAttributeDefinition).Value;
					if (testSetCountObj != null && !(testSetCountObj is System.DBNull)) {
						testSetCount = (int)((double)testSetCountObj);
					}
					sb.Append(Global.Loc.Resolve(string.Format("Tooltip'Estimate'Timebox'TestSets'{0}", testSetCount)));
				}

				span.Attributes["title"] = Global.Loc.Resolve(sb.ToString());
			}
			span.AddControl(estimateString);
			return span;
		}

		/// <summary>
		/// Visibility is read on every call, both in the constructor and for each cell.
		/// </summary>
		private bool DefectsAreVisible() {
			return Global.Visibility.IsVisible(Global.MetaModel.GetAssetType("Defect"));
		}

		private bool TestSetsAreVisible() {
			return Global.Visibility.IsVisible(Global.MetaModel.GetAssetType("TestSet"));
		}

		public override Justification Justification
		{
			get { return Justification.Center; }
		}

	}
}
