/*
 * Drives the weekly timesheet page and its JSON endpoints. Index works out the current week from
 * the time provider's local date and builds work-item rows and submission status for the member in
 * context. It serialises these, with manager flags, effort tracking levels, localized labels,
 * member state and endpoint URLs, into ViewData for the page. ViewTimesheet reloads rows and
 * status for any week and member, and Asset builds one row for an asset being added. Submit,
 * Unsubmit, Approve and Unapprove change a week's state through the timesheet service and return
 * status rebuilt from the oid it hands back. Every criteria object asks for actuals starting one
 * week before the shown week.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Data;
using ElviRa.Domain.Providers;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.ModelBuilders.Timesheets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Timesheets;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class TimesheetController : IceNineController
    {
        /// <summary>
        /// Builds the work-item rows for a member and date range; used by both the initial page and
        /// ViewTimesheet.
        /// </summary>
        private readonly IBuildAViewModel<TimesheetWorkItemsCriteria, IEnumerable<ITimesheetWorkitemViewModel>> _viewModelBuilder;
        /// <summary>
        /// Status by criteria serves week loads; the by-oid builder below serves the state-change
        /// actions, which only have the oid the service returns.
        /// </summary>
        private readonly IBuildAViewModel<TimesheetWorkItemsCriteria, ISubmissionStatusViewModel> _submissionStatusByCriteriaBuilder;
        private readonly IBuildAViewModel<Oid, ISubmissionStatusViewModel> _submissionStatusByOidBuilder;
        private readonly ITimesheetService _timesheetService;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;
        private readonly IDataStore _dataStore;
        private readonly IEffortTrackingSettingManager _effortTracking;
        private readonly IScriptSite _scriptSite;
        private readonly IUrlResolver _urlResolver;
        /// <summary>
        /// Builds a single timesheet row when the user adds an asset by token.
        /// </summary>
        private readonly IBuildAViewModel<AddAssetToTimesheetCriteria, ITimesheetWorkitemViewModel> _timesheetAssetViewModelBuilder;
        private readonly IJsonSerializer _json;
        /// <summary>
        /// Builds member state for the logged-in user, which Index serialises into ViewData.
        /// </summary>
        private readonly IBuildAViewModel<Oid, MemberDomainStateViewModel> _memberDomainStateViewModelBuilder;
        private readonly IUrlHelper _urlHelper;
        private readonly ITimeProvider _timeProvider;

        public TimesheetController(IBuildAViewModel<TimesheetWorkItemsCriteria, IEnumerable<ITimesheetWorkitemViewModel>> viewModelBuilder,
                                   IContextManager contextManager,
                                   ILocalizer localizer,
                                   IDataStore dataStore,
                                   IEffortTrackingSettingManager effortTracking,
                                   IScriptSite scriptSite,
                                   IUrlResolver urlResolver,
                                   IBuildAViewModel<AddAssetToTimesheetCriteria, ITimesheetWorkitemViewModel> timesheetAssetViewModelBuilder,
                                   IJsonSerializer json,
                                   IBuildAViewModel<TimesheetWorkItemsCriteria, ISubmissionStatusViewModel> submissionStatusByCriteriaBuilder,
                                   ITimesheetService timesheetService,
                                   IBuildAViewModel<Oid, ISubmissionStatusViewModel> submissionStatusByOidBuilder,
                                   IBuildAViewModel<Oid, MemberDomainStateViewModel> memberDomainStateViewModelBuilder,
                                   IUrlHelper urlHelper,
                                   ITimeProvider timeProvider)
            
        {
            _viewModelBuilder = viewModelBuilder;
            _contextManager = contextManager;
            _localizer = localizer;
            _dataStore = dataStore;
            _effortTracking = effortTracking;
            _scriptSite = scriptSite;
            _urlResolver = urlResolver;
            _timesheetAssetViewModelBuilder = timesheetAssetViewModelBuilder;
            _json = json;
            _submissionStatusByCriteriaBuilder = submissionStatusByCriteriaBuilder;
            _submissionStatusByOidBuilder = submissionStatusByOidBuilder;
            _timesheetService = timesheetService;
            _memberDomainStateViewModelBuilder = memberDomainStateViewModelBuilder;
            _urlHelper = urlHelper;
            _timeProvider = timeProvider;
        }

        public ViewResult Index()
        {
            // The week bounds and localDate each read LocalNow separately through GetLocalDate.
            var beginningOfCurrentWeek = GetBeginningOfCurrentWeek();
            var endOfCurrentWeek = GetEndOfCurrentWeek();

            var localDateTime = GetLocalDate();
            
            // FindActualsAsOf lies one week before the shown week, e.g. a week beginning on day 8
            // of a month looks for actuals from day 1.
            var timesheetCriteria = new TimesheetWorkItemsCriteria
            {
                MemberOid = _contextManager.MemberContext,
                FindActualsAsOf = GetBeginningOfPriorWeek(beginningOfCurrentWeek),
                BeginDate = beginningOfCurrentWeek,
                EndDate = endOfCurrentWeek,
            };

            var workItems = _viewModelBuilder.Build(timesheetCriteria);

            // The anonymous type's property names become the JSON keys the page receives, so
            // renaming one changes the data the client sees.
            var timesheet = new 
            {
                workItems,
                BeginningOfWeek = beginningOfCurrentWeek,
                EndDate = endOfCurrentWeek,
                localDate = localDateTime,
                IsManager = _timesheetService.IsManager(timesheetCriteria.MemberOid),
                HasManager = _timesheetService.HasManager(timesheetCriteria.MemberOid),
                MemberOidToken = _contextManager.MemberContext.Token,
                EffortTracking = new Dictionary<string,string>
                {
                    {"Story",_effortTracking.GetTrackingLevel("Story").ToString()},
                    {"Defect",_effortTracking.GetTrackingLevel("Defect").ToString()}
                },
                SubmissionStatus = _submissionStatusByCriteriaBuilder.Build(timesheetCriteria)
            };


            // Serialised to a string here, unlike the JsonResult endpoints, which leave
            // serialisation to MVC.
            ViewData["timesheet"] = _json.Serialize(timesheet, JsonSerializerStyle.MvcStyle);

            // Each key is resolved once by the localizer into a key-to-text dictionary; the keys
            // must stay distinct or ToDictionary throws.
            ViewData["localizations"] = new[] 
                                        { 
                                            "TimeSheet'Label'PageTitle",
                                            "TimeSheet'Label'PageTitle'Admin",
                                            "TimeSheet'Label'AddItem",
                                            "Timesheet'Label'ForMember",
                                            "TimeSheet'Label'Sum",
                                            "TimeSheet'Label'ToDo",
                                            "TimeSheet'Label'Navigate",
                                            "TimeSheet'Message'InvalidCellValue",
                                            "TimeSheet'Message'CellValueSaved",
                                            "TimeSheet'Message'CellValueNotSaved",
                                            "TimeSheet'Message'Disconnected",
                                            "Title'Window Pending Changes Close Warning",
                                            "Timesheet'Tooltip'UnattachedAssets",
                                            "TimeSheet'Submission'Status'Submitted",
                                            "TimeSheet'Submission'Status'Approved",
                                            "TimeSheet'Submission'Button'Label'Submit",
                                            "TimeSheet'Submission'Button'Label'Unsubmit",
                                            "TimeSheet'Submission'Button'Label'Approve",
                                            "TimeSheet'Submission'Button'Label'Unapprove",
                                            "Timesheet'Members'TeamMembers",
                                            "Timesheet'Members'TeamMembers'Tooltip",
                                            "Timesheet'Members'PendingApprovals",
                                            "Timesheet'Members'PendingApprovals'Tooltip",
                                            "AssetLookup'Placeholder"
                                        }.ToDictionary(k => k, _localizer.Resolve);

            // Member state is built for the logged-in user, not for the member in context used by
            // the criteria above.
            ViewData["members"] = _json.Serialize(_memberDomainStateViewModelBuilder.Build(Security.LoggedInUser), JsonSerializerStyle.MvcStyle);
            
            // Endpoint URLs are passed by name so the page can call the JSON actions below;
            // defaultAvatarUrl is the avatar URL for the null oid's token.
            ViewData["urls"] = new Dictionary<string, string>
            {
                {"query.v1", _urlResolver.V1Query()},
                {"timesheet/viewTimesheet", _urlResolver.MvcAction("ViewTimesheet", "Timesheet")},
                {"timesheet/asset", _urlResolver.MvcAction("Asset", "Timesheet")},
                {"timesheet/submit", _urlResolver.MvcAction("Submit", "Timesheet")},
                {"timesheet/unsubmit", _urlResolver.MvcAction("Unsubmit", "Timesheet")},
                {"timesheet/approve", _urlResolver.MvcAction("Approve", "Timesheet")},
                {"timesheet/unapprove", _urlResolver.MvcAction("Unapprove", "Timesheet")},
                { "imageBaseUrl", _urlHelper.ImageBaseUrl() },
                { "defaultAvatarUrl", _urlHelper.Avatar(Oid.Null.Token) }
            };
            
            // Registers the V1.AssetLookup script with the page.
            _scriptSite.Uses("V1.AssetLookup");

            return View();
        }

        /// <summary>
        /// The service returns the oid of the work item whose state changed, and the by-oid builder
        /// turns it into the new submission status. Unsubmit, Approve and Unapprove follow the same
        /// pattern.
        /// </summary>
        public JsonNetResult Submit(DateTime beginDate, string memberOidToken)
        {
            var submittedWorkitemOid = _timesheetService.Submit(memberOidToken, beginDate);
            return new JsonNetResult(_submissionStatusByOidBuilder.Build(submittedWorkitemOid));
        }

        public JsonNetResult Unsubmit(DateTime beginDate, string memberOidToken)
        {
            var unsubmittedWorkitemOid = _timesheetService.Unsubmit(memberOidToken, beginDate);
            return new JsonNetResult(_submissionStatusByOidBuilder.Build(unsubmittedWorkitemOid));
        }

        public JsonNetResult Approve(DateTime beginDate, string memberOidToken)
        {
            var approvedWorkitemOid = _timesheetService.Approve(memberOidToken, beginDate);
            return new JsonNetResult(_submissionStatusByOidBuilder.Build(approvedWorkitemOid));
        }

        public JsonNetResult Unapprove(DateTime beginDate, string memberOidToken)
        {
            var unapprovedWorkitemOid = _timesheetService.Unapprove(memberOidToken, beginDate);
            return new JsonNetResult(_submissionStatusByOidBuilder.Build(unapprovedWorkitemOid));
        }

        /// <summary>
        /// The member comes from the request token rather than the context, and the end date is
        /// taken as given rather than computed from the begin date.
        /// </summary>
        public JsonResult ViewTimesheet(DateTime beginDate, DateTime endDate, string memberOidToken)
        {
            var timesheetWorkItemsCriteria = new TimesheetWorkItemsCriteria
            {
                MemberOid = Helper.ToOid(memberOidToken),
                FindActualsAsOf = GetBeginningOfPriorWeek(beginDate),
                BeginDate = beginDate,
                EndDate = endDate
            };

            return Json(new
            {
                workItems = _viewModelBuilder.Build(timesheetWorkItemsCriteria),
                SubmissionStatus = _submissionStatusByCriteriaBuilder.Build(timesheetWorkItemsCriteria)
            });
        }

        public JsonResult Asset(string oidToken)
        {
            // Wraps the token in the criteria type the single-row builder expects.
            var timesheetWorkitemViewModel = _timesheetAssetViewModelBuilder.Build(new AddAssetToTimesheetCriteria {OidToken = oidToken});
            return Json(timesheetWorkitemViewModel);
        }
        
        /// <summary>
        /// Subtracts exactly seven days; the beginning-of-week rule itself lives in
        /// TimesheetDateProvider.
        /// </summary>
        private DateTime GetBeginningOfPriorWeek(DateTime beginningOfWeek)
        {
            return beginningOfWeek.AddDays(-7);
        }

        public DateTime GetBeginningOfCurrentWeek()
        {
            return TimesheetDateProvider.ToBeginningOfWeek(GetLocalDate());
        }

        public DateTime GetEndOfCurrentWeek()
        {
            return TimesheetDateProvider.ToEndingOfWeek(GetLocalDate());
        }

        public DateTime GetLocalDate()
        {
            // Date drops the time of day, so every week calculation starts from midnight of the
            // local day.
            return _timeProvider.LocalNow.Date;
        }
    }
}
