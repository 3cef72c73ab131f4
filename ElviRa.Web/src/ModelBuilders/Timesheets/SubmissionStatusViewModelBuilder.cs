/*
 * Builds the submission status message for a timesheet, looked up either by member and begin date
 * or by timesheet Oid. Both Build overloads read the state, prior state, changer and change date.
 * They return the shared UnsubmittedStatus when nothing is found. Otherwise
 * BuildFromAssetTransform fills a TimesheetSubmission, and Transform picks a localized message
 * from the current and prior states.
 */
using System;
using System.Linq;
using ElviRa.FilterableRepositories;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.Timesheets;
using ElviRa.Web.Util;

namespace ElviRa.Web.ModelBuilders.Timesheets {
    public class SubmissionStatusViewModelBuilder : IBuildAViewModel<TimesheetWorkItemsCriteria, ISubmissionStatusViewModel>, IBuildAViewModel<Oid, ISubmissionStatusViewModel> {
        private readonly IDataRetriever _dataRetriever;
        private readonly ILocalizer _loc;
        private readonly IAssetType _timesheetAssetType;
        private readonly IAttributeDefinition _assetStateDef;
        private readonly IAttributeDefinition _priorAssetStateDef;
        private readonly IAttributeDefinition _changedByDef;
        private readonly IAttributeDefinition _changedByNameDef;
        private readonly IAttributeDefinition _changeDateDef;
        private readonly IAttributeDefinition _memberDef;
        private readonly IAttributeDefinition _beginDateDef;
        private IServices _services;
        /// <summary>
        /// Kept apart from _loc. This localizer only resolves the "You" label, while _loc resolves
        /// the status messages.
        /// </summary>
        private readonly ILocalizer _localizer;

        public SubmissionStatusViewModelBuilder(ILocalizer loc, IDataRetriever dataRetriever, IMetaModel metaModel, IServices services, 
                                                ILocalizer localizer) {
            _loc = loc;
            _dataRetriever = dataRetriever;
            _timesheetAssetType = metaModel.GetAssetType("Timesheet");
            _assetStateDef = _timesheetAssetType.GetAttributeDefinition("AssetState");
            _priorAssetStateDef = _timesheetAssetType.GetAttributeDefinition("Prior.AssetState");
            _changedByNameDef = _timesheetAssetType.GetAttributeDefinition("ChangedBy.Name");
            _changeDateDef = _timesheetAssetType.GetAttributeDefinition("ChangeDate");
            _changedByDef = _timesheetAssetType.GetAttributeDefinition("ChangedBy");
            _memberDef = _timesheetAssetType.GetAttributeDefinition("Member");
            _beginDateDef = _timesheetAssetType.GetAttributeDefinition("BeginDate");

            _services = services;
            _localizer = localizer;
        }
        public ISubmissionStatusViewModel Build(TimesheetWorkItemsCriteria input) {

            // ConsiderDeleted lets a deleted timesheet still supply a status. Member and begin
            // date must both match exactly.
            var query = new Query2(_timesheetAssetType) { ConsiderDeleted = true };
            query.Selection.Add(_assetStateDef);
            query.Selection.Add(_priorAssetStateDef);
            query.Selection.Add(_changedByNameDef);
            query.Selection.Add(_changeDateDef);
            query.Selection.Add(_changedByDef);
            query.Filter2.AddOperatorTerm(OpType.Equal, true, _memberDef, input.MemberOid);
            query.Filter2.AddOperatorTerm(OpType.Equal, true, _beginDateDef, input.BeginDate);

            var assets = _dataRetriever.Retrieve(query).Assets;

            if (assets.Count == 0)
            {
                return UnsubmittedStatus;
            }

            // When several timesheets match, only the first one returned is used. The query sets
            // no ordering.
            var asset = assets.First();

            return BuildFromAssetTransform(asset);
        }

        private ISubmissionStatusViewModel BuildFromAssetTransform(Asset asset)
        {
            // A missing changer falls back to Oid.Null and an empty name. When the changer is the
            // logged-in user, the localized "You" replaces the name.
            var changedByOid = asset.GetAttributeValueOrDefault<Oid>(_changedByDef, Oid.Null);
            var changedBy = asset.GetAttributeValueOrDefault<string>(_changedByNameDef, "");

            if (changedByOid == _services.LoggedIn)
            {
                changedBy = _localizer.Resolve("You");
            }

            // State and change date are cast directly, so both attributes must hold values. A
            // missing prior state counts as Unsubmitted.
            var submission = new TimesheetSubmission {
                TimesheetState = (TimesheetState)asset.GetAttribute(_assetStateDef).Value,
                PriorTimesheetState = asset.GetAttributeValueOrDefault<TimesheetState>(_priorAssetStateDef, TimesheetState.Unsubmitted),
                ChangedBy = changedBy,
                ChangeDate = (DateTime)asset.GetAttribute(_changeDateDef).Value
            };
            return Transform(submission);
        }
        public ISubmissionStatusViewModel Build(Oid input) {
            // Retrieves exactly the five attributes that BuildFromAssetTransform reads. A null
            // asset yields UnsubmittedStatus.
            var asset = _dataRetriever.Retrieve(input, new[] { _assetStateDef, _priorAssetStateDef, _changedByDef, _changedByNameDef, _changeDateDef });
            if (asset == null) {
                return UnsubmittedStatus;
            }

            return BuildFromAssetTransform(asset);
        }

        /// <summary>
        /// The message key comes from the pair of states. Unsubmitted after Submitted gives the
        /// Unsubmitted label, Submitted after Approved gives Unapproved, and any other Submitted
        /// gives Submitted.
        /// </summary>
        private ISubmissionStatusViewModel Transform(TimesheetSubmission timesheet) {
            if (timesheet.TimesheetState == TimesheetState.Unsubmitted) {
                if (timesheet.PriorTimesheetState == TimesheetState.Submitted) {
                    // The changer and the date are formatted into the key text that the localizer
                    // resolves. The DateTime is formatted with the current culture's default
                    // format.
                    return new SubmissionStatusViewModel(
                        timesheet.TimesheetState,
                        _loc.Resolve(string.Format("TimeSheet'Submission'Label'Unsubmitted'{0}'{1}", timesheet.ChangedBy, timesheet.ChangeDate))
                        );
                }
                // Unsubmitted with any prior state other than Submitted shows no message.
                return UnsubmittedStatus;
            }
            if (timesheet.TimesheetState == TimesheetState.Submitted) {
                if (timesheet.PriorTimesheetState == TimesheetState.Approved) {
                    return new SubmissionStatusViewModel(
                        timesheet.TimesheetState,
                        _loc.Resolve(string.Format("TimeSheet'Submission'Label'Unapproved'{0}'{1}", timesheet.ChangedBy, timesheet.ChangeDate))
                        );
                }
                return new SubmissionStatusViewModel(
                    timesheet.TimesheetState,
                    _loc.Resolve(string.Format("TimeSheet'Submission'Label'Submitted'{0}'{1}", timesheet.ChangedBy, timesheet.ChangeDate))
                    );
            }
            // else we're approved
            return new SubmissionStatusViewModel(
                timesheet.TimesheetState,
                _loc.Resolve(string.Format("TimeSheet'Submission'Label'Approved'{0}'{1}", timesheet.ChangedBy, timesheet.ChangeDate))
                );

        }

        /// <summary>
        /// A single shared instance with a null message, returned for missing timesheets and for
        /// plain Unsubmitted ones.
        /// </summary>
        public static readonly SubmissionStatusViewModel UnsubmittedStatus = new SubmissionStatusViewModel(TimesheetState.Unsubmitted, null);
    }

    /// <summary>
    /// Holds the values read from the asset while they pass from BuildFromAssetTransform to
    /// Transform.
    /// </summary>
    class TimesheetSubmission {
        public TimesheetState TimesheetState { get; set; }
        public TimesheetState PriorTimesheetState { get; set; }
        public string ChangedBy { get; set; }
        public DateTime ChangeDate { get; set; }
    }
}
