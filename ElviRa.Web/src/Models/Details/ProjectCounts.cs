/*
 * Counts what hangs off a project (asset type Scope) for its detail page: child projects, members,
 * iterations, programs, work items by type and related records. Each integer comes from its
 * AttributeDefinition path; some filters skip Dead members and others Closed ones, so the counts
 * differ in which states they leave out.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details {
	[AssetType("Scope")]
	public class ProjectCounts : DTO {

		[AttributeDefinition()] // do not contain any attributes to pull, this is for security checks as numerical fields cannot be used here
		public bool CanAddChild {get; set;}

		[AttributeDefinition("Children[AssetState!='Dead'].@Count")]
		public int ChildProjectsCount {get; set;}
		
		[AttributeDefinition("Members[AssetState!='Closed'].@Count")]
		public int ProjectMembersCount {get; set;}
		
		/// <summary>
		/// Iterations are reached through the project's schedule, so projects sharing one schedule
		/// get the same count.
		/// </summary>
		[AttributeDefinition("Schedule.Timeboxes[AssetState!='Dead'].@Count")]
		public int IterationsCount {get; set;}
		
		/// <summary>
		/// ScopeLabels are the ScopeLabel assets that ProgramCounts treats as programs, hence the
		/// property name.
		/// </summary>
		[AttributeDefinition("ScopeLabels[AssetState!='Dead'].@Count")]
		public int ProgramsCount { get; set; }
		
		/// <summary>
		/// Each work item count uses the same Workitems path, narrowed by the type after the colon.
		/// </summary>
		[AttributeDefinition("Workitems:Story[AssetState!='Dead'].@Count")]
		public int StoriesCount {get; set;}

		[AttributeDefinition("Workitems:Defect[AssetState!='Dead'].@Count")]
		public int DefectCount { get; set; }

        [AttributeDefinition("Workitems:TestSet[AssetState!='Dead'].@Count")]
		public int TestSetCount { get; set; }
		
		[AttributeDefinition("Issues[AssetState!='Dead'].@Count")]
		public int IssuesCount {get; set;}

		[AttributeDefinition("Requests[AssetState!='Dead'].@Count")]
		public int RequestsCount {get; set;}
		
		[AttributeDefinition("Retrospectives[AssetState!='Closed'].@Count")]
		public int RetrospectivesCount {get; set;}

		[AttributeDefinition("Goals[AssetState!='Closed'].@Count")]
		public int GoalsCount {get; set;}

		[AttributeDefinition("BuildProjects[AssetState!='Closed'].@Count")]
		public int BuildProjectsCount {get; set;}

		[AttributeDefinition("RegressionTests[AssetState!='Closed'].@Count")]
		public int RegressionTestsCount {get; set;}

		[AttributeDefinition("Links[AssetState!='Dead'].@Count")]
		public int LinksCount {get; set;}

		[AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
		public int AttachmentsCount {get; set; }
	}
}
