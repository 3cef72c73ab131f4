/*
 * Builds the landing-page setup model from the root project, a schedule and the logged-in member,
 * and writes the user's setup choices back. GetDataForLandingPage finds the root project and
 * either its own schedule or the first open one. It reads the project begin date and the sprint
 * name from those assets and adds the current member's profile fields. CreateOrUpdateProject
 * writes the sprint length and gap first. It then saves the project and timebox attributes
 * together in one batch. ApplySafeTerminology stores English label overrides and refreshes the
 * localizer. The remaining public methods hand straight off to LandingPageProcessor.
 */
using System.Linq;
using ElviRa.Web.Gadgets.Processors;
using ElviRa.Meta;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;
using ElviRa.Web.Models.LandingPage;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Localization;

namespace ElviRa.Web.DomainServices.LandingPage
{
    public class LandingPageService : ILandingPageService
    {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _retriever;
        private readonly IMappingBuilder _query;
        /// <summary>
        /// Used by CreateOrUpdateProject both for a single immediate save and for the batch that
        /// follows it.
        /// </summary>
        private readonly IAssetSaver _jesus;
        private readonly ILocalizer _loc;
        private readonly IMemberService _memberService;
        private readonly ILocalizationOverrideService _localizationOverrideService;
        private readonly IRefreshingLocalizer _refreshingLocalizer;

        public LandingPageService(IMetaModel meta,
            IDataRetriever retriever,
            IMappingBuilder query,
            IAssetSaver jesus,
            ILocalizer loc,
            IMemberService memberService,
            ILocalizationOverrideService localizationOverrideService,
            IRefreshingLocalizer refreshingLocalizer)
        {
            _meta = meta;
            _retriever = retriever;
            _query = query;
            _jesus = jesus;
            _loc = loc;
            _memberService = memberService;
            _localizationOverrideService = localizationOverrideService;
            _refreshingLocalizer = refreshingLocalizer;
        }


        /// <summary>
        /// Depends on FindRootProject and FindSuitableSchedule each returning a row, because their
        /// Oids are read without null checks.
        /// </summary>
        public LandingPageViewModel GetDataForLandingPage()
        {
            RootProjectData rootProject = FindRootProject();
            ScheduleData suitableSchedule = FindSuitableSchedule(rootProject.Schedule);

            // These asset objects are used here only to read attribute values through
            // TryGetAssetValue, so a missing BeginDate or Name does not fail.
            Asset project = _retriever.GetNewAsset(_meta.GetAssetType("Scope"), rootProject.Oid);
            Asset schedule = _retriever.GetNewAsset(_meta.GetAssetType("Timebox"), suitableSchedule.Oid);

            var member = _memberService.CurrentlyLoggedIn<LandingPageMember>();

            // ProjectName is a localized default rather than the project's stored name, and
            // SprintStartDate is today's date from _meta.LocalNow rather than the timebox's stored
            // date. ProjectStartDate stays null when the project has no usable BeginDate.
            var model = new LandingPageViewModel
                {
                    RootProjectOid = rootProject.Oid.Token,
                    ScheduleOid = suitableSchedule.Oid.Token,
                    MemberOid = member.Oid,
                    EffortTrackingEnabled = Global.EffortTracking,
                    ProjectName = _loc.Resolve("LandingPage'DefaultProjectName"),
                    ProjectStartDate = TryGetIsoDateString(project, "BeginDate"),
                    SprintLength = suitableSchedule.SprintLength,
                    SprintGap = suitableSchedule.SprintGap,
                    SprintName = new DB.Str(TryGetAssetValue(schedule, "Name")),
                    SprintStartDate = _meta.LocalNow.Date.ToIsoString(),
                    MustFullyCompleteLandingPage = LandingPageProcessor.MustFullyCompleteLandingPageSetup(),
                    MemberEmail = member.Email,
                    MemberPhoneNumber = member.Phone,
                    MemberNickName = member.Nickname,
                    MemberUsername = member.Username,
                    MemberAvatarOid = member.Avatar.Token,
                    MemberDisplayName = member.DisplayName
                };

            return model;
        }

        public void SaveAdministrativeContactEmail(string displayName, string email)
        {
            LandingPageProcessor.SaveAdministrativeContactEmail(displayName, email);
        }

        /// <summary>
        /// Fills only the member fields and the two flags. Project, schedule, sprint, phone and
        /// avatar fields keep their defaults.
        /// </summary>
        public LandingPageViewModel GetDataForTeamLandingPage()
        {
            LandingPageMember member = _memberService.CurrentlyLoggedIn<LandingPageMember>();
            LandingPageViewModel model = new LandingPageViewModel()
            {
                MemberOid = member.Oid,
                EffortTrackingEnabled = Global.EffortTracking,
                MustFullyCompleteLandingPage = LandingPageProcessor.MustFullyCompleteLandingPageSetup(),
                MemberEmail = member.Email,
                MemberNickName = member.Nickname,
                MemberUsername = member.Username,
                MemberDisplayName = member.DisplayName
            };

            return model;
        }

        /// <summary>
        /// Picks the project with no Parent that has the lowest ID, so the choice is the same on
        /// every call. It assumes at least one such project exists.
        /// </summary>
        private RootProjectData FindRootProject()
        {
            return _query.For<RootProjectData>()
                .WhereNotExists("Parent")
                .OrderBy("ID")
                .Retrieve()
                .First();
        }

        /// <summary>
        /// When the root project already points at a schedule, that schedule is loaded by its
        /// token. Otherwise the first schedule that is not closed, in ID order, is used.
        /// </summary>
        private ScheduleData FindSuitableSchedule(Oid suggestedScheduleOid)
        {
            if (!suggestedScheduleOid.IsNull)
            {
                return _query.For<ScheduleData>()
                    .Retrieve(suggestedScheduleOid.Token);
            }
            return _query.For<ScheduleData>()
                .WhereNotClosed()
                .OrderBy("ID")
                .Retrieve()
                .First();
        }

        /// <summary>
        /// Saves in two steps. The timebox length and gap are saved on their own first. The project
        /// (name, begin date, schedule link) and the timebox (name, begin and end dates) are then
        /// queued in one batch, and nothing in the batch is written before Execute.
        /// </summary>
        public Oid CreateOrUpdateProject(LandingPageViewModel model)
        {
            var scheduleOid = Oid.FromToken(model.ScheduleOid, _meta);

            var scheduleAsset = new StandardAsset(scheduleOid);
            scheduleAsset.SetAttributeValue("TimeboxLength", model.SprintLength);
            scheduleAsset.SetAttributeValue("TimeboxGap", model.SprintGap);
            _jesus.Save(scheduleAsset);

            IBatchSave batchSave = _jesus.SaveBatch();
            Asset project = _retriever.GetNewAsset(_meta.GetAssetType("Scope"), Oid.FromToken(model.RootProjectOid, _meta));
            project.SetAttributeValue("Name", model.ProjectName);
            project.SetAttributeValue("BeginDate", model.ProjectStartDate);
            // Links the project to the schedule that the model names, so a schedule picked by
            // FindSuitableSchedule becomes the project's own schedule.
            project.SetAttributeValue("Schedule", scheduleOid);
            batchSave.SaveAsset(project);

            var schedule = _retriever.GetNewAsset(_meta.GetAssetType("Timebox"), scheduleOid);
            schedule.SetAttributeValue("Name", model.SprintName);
            schedule.SetAttributeValue("BeginDate", model.SprintStartDate);
            // The end date is derived by adding SprintLength to the parsed SprintStartDate.
            // Changing either value moves the saved end date.
            schedule.SetAttributeValue("EndDate", model.SprintLength.AddTo(new DB.DateTime(model.SprintStartDate).ToDateTime()));
            batchSave.SaveAsset(schedule);

            batchSave.Execute();

            // Hands back the project's Oid in its Momentless form.
            return project.Oid.Momentless;
        }

        /// <summary>
        /// Only the "en" locale is overridden.
        /// </summary>
        public void ApplySafeTerminology()
        {
            _localizationOverrideService.UpsertOverride("en", "ProjectNavigator'TreePanel'Title", "Planning Tree");
            _localizationOverrideService.UpsertOverride("en", "Scope", "Planning Level");
            _localizationOverrideService.UpsertOverride("en", "Plural'Scope", "Planning Levels");

            _localizationOverrideService.UpsertOverride("en", "Release", "PI");
            _localizationOverrideService.UpsertOverride("en", "Plural'Release", "PIs");

            _localizationOverrideService.UpsertOverride("en", "Goal", "Objective");
            _localizationOverrideService.UpsertOverride("en", "Plural'Goal", "Objectives");

            _localizationOverrideService.UpsertOverride("en", "Value Stream", "Solution Planning");

            // Runs after all upserts so the localizer picks up the new labels.
            _refreshingLocalizer.Refresh();
        }

        public void MarkLandingPageProcessorAsSuccessful()
        {
            LandingPageProcessor.MarkAsSuccessful();
        }

        /// <summary>
        /// Returns null when the DB.DateTime built from the value reports IsNull. Otherwise it
        /// returns the date as an ISO string.
        /// </summary>
        private string TryGetIsoDateString(Asset project, string attributeName)
        {
            DB.DateTime dt = new DB.DateTime(TryGetAssetValue(project, attributeName));
            return (!dt.IsNull) ? dt.ToDateTime().ToIsoString() : null;
        }

        /// <summary>
        /// Returns the attribute's value, or DB.Null when the asset does not provide that
        /// attribute, so callers never see the default left in the out variable.
        /// </summary>
        private object TryGetAssetValue(Asset asset, string attributeName)
        {
            object value;
            return asset.TryGetAttributeValue(attributeName, out value) ? value : DB.Null;
        }
    }
}
