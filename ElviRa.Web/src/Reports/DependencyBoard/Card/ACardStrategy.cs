/*
 * Describes the cards of a dependency board: subclasses implement GetCards to produce top-level
 * card view models, handing back child cards and end timeslice keys through out parameters.
 * DependencyCard is the working tree node, holding its dependencies, the column it ends in and its
 * workitem tallies. The nested view model classes hold the flat shape of a card, its rows per
 * sprint and each row's dependency links.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Web.Reports.DependencyBoard.Column;

namespace ElviRa.Web.Reports.DependencyBoard.Card {
	public abstract class ACardStrategy {
		public abstract List<CardViewModel> GetCards(out List<CardViewModel> children, out ICollection<string> endTimeslices);

		#region CardViewModel

		public class DependencyCard {
			public Oid Oid { get; }

			public IAssetType AssetType { get { return Oid.AssetType; } }
			public AssetState AssetState { get; }
			public AssetState EffectiveAssetState { get; }
			public Oid Row { get; }
			public AColumnStrategy.TargetColumn EndColumn { get; set; }
			public string AssetName { get; }
			public string DisplayId { get; }
			public string Type { get; }
			public ICollection<ACardStrategy.DependencyCard> Dependencies { get; }
			public double WorkitemsValue { get; set; }
			public double DoneWorkitemsValue { get; set; }
			public int UnplannedWorkitemsCount { get; set; }
			public int PlannedWorkitemsCount { get; set; }
			public ICollection<Oid> ParentChain { get; }

			/// <summary>
			/// A null history becomes an empty parent chain, and a null type falls back to the
			/// token of the oid's own asset type. All workitem tallies start at zero, and
			/// Dependencies starts empty for callers to fill.
			/// </summary>
			public DependencyCard(
				Oid oid, 
				AssetState assetState,
				AssetState effectiveAssetState,
				Oid row,
				string name, 
				string displayId, 
				ICollection<Oid> history = null,
				Oid type = null,
				AColumnStrategy.TargetColumn endColumn = null
			) {
				Oid = oid;
				AssetState = assetState;
				EffectiveAssetState = effectiveAssetState;
				Row = row;
				AssetName = name;
				DisplayId = displayId;
				ParentChain = history ?? new List<Oid>();

				Type = type != null ? type.Token : Oid.AssetType.Token;
				Dependencies = new List<DependencyCard>();
				EndColumn = endColumn;
				WorkitemsValue = 0;
				DoneWorkitemsValue = 0;
				UnplannedWorkitemsCount = 0;
				PlannedWorkitemsCount = 0;
			}

			/// <summary>
			/// Walks the tree depth first and lists each node after its dependencies: for A with
			/// dependencies B (holding C) and D, the result is C, B, D, A. A card reached through
			/// two paths appears twice.
			/// </summary>
			public IEnumerable<ACardStrategy.DependencyCard> FlattenTree() {
				var subTree = Dependencies.SelectMany(dep => dep.FlattenTree()).ToList();
				subTree.Add(this);
				return subTree;
			}
		}

		public class CardViewModel {
			public string name { get; set; }
			public string displayid { get; set; }
			public Oid oid { get; set; }
			public string assettype { get; set; }
			public string epictype { get; set; }
			public AssetState assetstate { get; set; }
			public AssetState effectiveassetstate { get; set; }
			public List<ACardStrategy.CardRowViewModel> rows { get; set; }
		}

		public class CardRowViewModel {
			public Oid oid { get; set; }
			public string sprint { get; set; }
			public int unplanned { get; set; }
			public int donepercentage { get; set; }
			public List<ACardStrategy.CardRowDependencyViewModel> dependencies { get; set; }
		}

		public class CardRowDependencyViewModel {
			public Oid oid { get; set; }
		}

		#endregion
	}
}
