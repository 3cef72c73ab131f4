/*
 * TeamCounts fills a team's detail-page tallies from the paths in its AttributeDefinitions, all
 * skipping Dead members, and the two relations view models hold one RelationViewModel per group
 * shown for a team or a test.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Details {
	[AssetType("Team")]
	public class TeamCounts : DTO {
		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount { get; set; }

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount { get;  set; }

		/// <summary>
		/// The work item counts share one Workitems path, narrowed by the type after the colon.
		/// </summary>
		[AttributeDefinition("Workitems:Story[AssetState!='Dead'].@Count")]
		public int StoriesCount { get; set;  }

		[AttributeDefinition("Workitems:Defect[AssetState!='Dead'].@Count")]
		public int DefectsCount { get; set;  }

		[AttributeDefinition("Workitems:TestSet[AssetState!='Dead'].@Count")]
		public int TestSetsCount { get; set;  }

		[AttributeDefinition("Retrospectives[AssetState!='Dead'].@Count")]
		public int RetrospectivesCount { get; set;  }

		[AttributeDefinition("Issues[AssetState!='Dead'].@Count")]
		public int IssuesCount { get; set;  }

		[AttributeDefinition("RegressionTests[AssetState!='Dead'].@Count")]
		public int RegressionTestsCount { get;  set; }
	}

	/// <summary>
	/// Each group matches a TeamCounts property except Expressions, which has no count.
	/// </summary>
	public class TeamRelationsViewModel {
		public RelationViewModel Links { get; set; }
		public RelationViewModel Attachments { get; set; }
		public RelationViewModel Expressions { get; set; }
		public RelationViewModel Stories { get; set; }
		public RelationViewModel Defects { get; set; }
		public RelationViewModel TestSets { get; set; }
		public RelationViewModel Retrospectives { get; set; }
		public RelationViewModel Issues { get; set; }
		public RelationViewModel RegressionTests { get; set; }
	}

	/// <summary>
	/// Carries only links, attachments and expressions, the same first three groups as
	/// TeamRelationsViewModel.
	/// </summary>
	public class TestRelationsViewModel {
		public RelationViewModel Links { get; set; }
		public RelationViewModel Attachments { get; set; }
		public RelationViewModel Expressions { get; set; }
	}
}
