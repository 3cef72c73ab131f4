/*
 * Builds the relation summary for an iteration. It reads an IterationCounts record for the oid
 * token, including deleted records, and fills one RelationViewModel each for stories, defects,
 * test sets, tasks, tests, links and attachments. Every visibility flag is checked in
 * Ambit.Global, so no scope read is needed. Links and attachments are flagged ShowAlways.
 */
using JetBrains.Annotations;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices
{
	public class IterationSummaryRelationshipBuilder
	{
		private readonly IDatabase _database;

		public IterationSummaryRelationshipBuilder(IDatabase database)
		{
			_database = database;
		}

		/// <summary>
		/// Annotated so callers can rely on a non-null result and must pass a non-null token.
		/// </summary>
		[NotNull]
		public IterationRelationsViewModel Create([NotNull] string oidToken)
		{
			// One read supplies every count used below; it is not used to pick the ambit.
			var counts = IterationRelationCounts(oidToken);
            // All visibility checks below share the global ambit, so the result does not depend on
            // which project the iteration belongs to.
            var ambit = Ambit.Global;
			return new IterationRelationsViewModel
                {
					Stories = new RelationViewModel
						{
							Name = "Stories",
							Label = "AttributeDefinition'Workitems:Story'Timebox",
							GridProfilePath = "/Widgets/MVRs/IterationMVR/TimeboxWorkitemsStory",
							IsVisible = Helper.ToAttributeDefinition("Timebox.Workitems:Story").IsVisible(ambit),
							Count = counts.StoriesCount
						},
					Defects = new RelationViewModel
						{
							Name = "Defects",
							Label = "AttributeDefinition'Workitems:Defect'Timebox",
							GridProfilePath = "/Widgets/MVRs/IterationMVR/TimeboxWorkitemsDefect",
							IsVisible = Helper.ToAttributeDefinition("Timebox.Workitems:Defect").IsVisible(ambit),
							Count = counts.DefectCount
						},
					TestSets = new RelationViewModel
						{
							Name = "TestSets",
							Label = "AttributeDefinition'Workitems:TestSet'Timebox",
							GridProfilePath = "/Widgets/MVRs/IterationMVR/TimeboxWorkitemsTestSet",
							IsVisible = Helper.ToAttributeDefinition("Timebox.Workitems:TestSet").IsVisible(ambit),
							Count = counts.TestSetCount
						},
					Tasks = new RelationViewModel
						{
							Name = "Tasks",
							Label = "AttributeDefinition'Workitems:Task'Timebox",
							GridProfilePath = "/Widgets/MVRs/IterationMVR/TimeboxWorkitemsTask",
							IsVisible = Helper.ToAttributeDefinition("Timebox.Workitems:Task").IsVisible(ambit),
							Count = counts.TaskCount
						},
					Tests = new RelationViewModel
						{
							Name = "Tests",
							Label = "AttributeDefinition'Workitems:Test'Timebox",
							GridProfilePath = "/Widgets/MVRs/IterationMVR/TimeboxWorkitemsTest",
							IsVisible = Helper.ToAttributeDefinition("Scope.Workitems:Test").IsVisible(ambit),
							Count = counts.TestCount
						},
					Links = new RelationViewModel 
						{
							Name = "Links",
							Label = "Title'Links",
							GridProfilePath = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks/Gadget",
							IsVisible = Helper.ToAttributeDefinition("Story.Links").IsVisible(ambit),
							Count = counts.LinksCount,
							ShowAlways = true
						},
					Attachments = new RelationViewModel 
						{
							Name = "Attachments",
							Label = "Title'Attachments",
							GridProfilePath = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments/Gadget",
							IsVisible = Helper.ToAttributeDefinition("Story.Attachments").IsVisible(ambit),
							Count = counts.AttachmentsCount,
							ShowAlways = true
						}
				};
		}

		/// <summary>
		/// Public, so callers can read the raw counts without building the view model; it also
		/// reads records that have been deleted.
		/// </summary>
		public IterationCounts IterationRelationCounts(string oidToken)
		{
			return _database.FindByIdIncludingDeleted<IterationCounts>(oidToken);
		}
	}
}
