/*
 * Builds named filter applicators, each pairing a resolver that reads a filter value from the
 * filter meta with a modifier that changes the query, for dependency epic selectors, the budget
 * details grid, team workspace and timesheet audit. Each method returns a new applicator, and
 * MultiApplicator groups several of them under a single name. The timesheet audit applicators use
 * TransformingApplicator to rewrite the value on load: action tags become asset states, the start
 * date becomes the beginning of its week, and the duration becomes a last day. Saving through any
 * of these transforming applicators throws. Duration builds its own StartDate applicator so it can
 * read the week start.
 */
using System;
using static ElviRa.DB;
using ElviRa.Domain.Providers;
using ElviRa.Domain.Transitions;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using Date = System.DateTime;

namespace ElviRa.Web.Util.Filters {

    internal static partial class ApplicatorManager {
        /// <summary>
        /// Groups the downstream scope and include-closed applicators so the selector applies both
        /// under one name.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstreamEpic/DependencySelector/Filters")]
        internal static IFilterApplicator Dependencies_AssignDownstreamEpic_DependencySelector_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("Dependencies/AssignDownstreamEpic/DependencySelector/Filters", new IFilterApplicator[] { 
                Dependencies_AssignDownstreamEpic_Scope(filterMeta),
                Dependencies_AssignDownstreamEpic_IncludeClosed(filterMeta)
            });
        }

        /// <summary>
        /// Defaults for the downstream selector: keep only assets that are not closed, and exclude
        /// the IDs taken from the asset list context.
        /// </summary>
        [ApplicatorName("Dependencies/AssignDownstreamEpic/DependencySelector/Defaults")]
        internal static IFilterApplicator Dependencies_AssignDownstreamEpic_DependencySelector_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("Dependencies/AssignDownstreamEpic/DependencySelector/Defaults", new IFilterApplicator[] { 
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetListContext(filterMeta)
            });
        }

        /// <summary>
        /// Upstream counterpart of the downstream scope filter; the resolved scope is applied with
        /// the workitem scope include modifier.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstreamEpic/Scope")]
        internal static IFilterApplicator Dependencies_AssignUpstreamEpic_Scope(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Dependencies.AssignUpstreamEpic.Scope(filterMeta),
                ModifierManager.Common.Workitem.Scope.Include()
            );
        }

        /// <summary>
        /// The resolved include-closed setting goes to a modifier that itself receives the filter
        /// meta, unlike the scope modifier.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstreamEpic/IncludeClosed")]
        internal static IFilterApplicator Dependencies_AssignUpstreamEpic_IncludeClosed(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Dependencies.AssignUpstreamEpic.IncludeClosed(filterMeta),
                ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta)
            );
        }

        /// <summary>
        /// Mirrors the downstream selector filters, using the upstream scope and include-closed
        /// applicators.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstreamEpic/DependencySelector/Filters")]
        internal static IFilterApplicator Dependencies_AssignUpstreamEpic_DependencySelector_Filters(IFilterMeta filterMeta) {
            return new MultiApplicator("Dependencies/AssignUpstreamEpic/DependencySelector/Filters", new IFilterApplicator[] { 
                Dependencies_AssignUpstreamEpic_Scope(filterMeta),
                Dependencies_AssignUpstreamEpic_IncludeClosed(filterMeta)
            });
        }

        /// <summary>
        /// Same defaults as the downstream selector: not closed, and asset list context IDs
        /// excluded.
        /// </summary>
        [ApplicatorName("Dependencies/AssignUpstreamEpic/DependencySelector/Defaults")]
        internal static IFilterApplicator Dependencies_AssignUpstreamEpic_DependencySelector_Defaults(IFilterMeta filterMeta) {
            return new MultiApplicator("Dependencies/AssignUpstreamEpic/DependencySelector/Defaults", new IFilterApplicator[] { 
                Common_BaseAsset_AssetState_NotClosed(filterMeta),
                Common_BaseAsset_ID_Exclude_AssetListContext(filterMeta)
            });
        }

        /// <summary>
        /// Each budget grid filter pairs a resolver under BudgetDetailsGrid.Filter with the
        /// matching Allocation.Budget modifier.
        /// </summary>
        [ApplicatorName("BudgetDetailsGrid/Filter/Budget")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_Budget(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.Budget(filterMeta),
                ModifierManager.Common.Allocation.Budget.Include()
            );
        }

        /// <summary>
        /// The lower bound on budget change date; it pairs with BudgetMaxChangeDate to form a
        /// range.
        /// </summary>
        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetMinChangeDate")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetMinChangeDate(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetMinChangeDate(filterMeta),
                ModifierManager.Common.Allocation.Budget.MinChangeDate()
            );
        }

        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetMaxChangeDate")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetMaxChangeDate(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetMaxChangeDate(filterMeta),
                ModifierManager.Common.Allocation.Budget.MaxChangeDate()
            );
        }

        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetEstimateTotal")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetEstimateTotal(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetEstimateTotal(filterMeta),
                ModifierManager.Common.Allocation.Budget.EstimateTotal()
            );
        }

        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetScopeLabel")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetScopeLabel(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetScopeLabel(filterMeta),
                ModifierManager.Common.Allocation.Budget.ScopeLabel()
            );
        }

        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetApplicableScopes")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetApplicableScopes(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetApplicableScopes(filterMeta),
                ModifierManager.Common.Allocation.Budget.ApplicableScopes()
            );
        }

        [ApplicatorName("BudgetDetailsGrid/Filter/BudgetApplicableStrategicThemes")]
        internal static IFilterApplicator BudgetDetailsGrid_Filter_BudgetApplicableStrategicThemes(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.BudgetDetailsGrid.Filter.BudgetApplicableStrategicThemes(filterMeta),
                ModifierManager.Common.Allocation.Budget.ApplicableStrategicThemes()
            );
        }

        /// <summary>
        /// Uses the default context asset resolver, not a team-specific one, to feed the workspace
        /// asset token modifier.
        /// </summary>
        [ApplicatorName("Team/Workspace/AssetToken")]
        internal static IFilterApplicator Team_Workspace_AssetToken(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.Team.Workspace.AssetToken()
            );
        }

        [ApplicatorName("Timesheet/Audit/Member")]
        internal static IFilterApplicator Timesheet_Audit_Member(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Timesheet.Audit.Member(filterMeta),
                ModifierManager.Common.Timesheet.Member.Include()
            );
        }

        [ApplicatorName("Timesheet/Audit/ChangedBy")]
        internal static IFilterApplicator Timesheet_Audit_ChangedBy(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Timesheet.Audit.ChangedBy(filterMeta),
                ModifierManager.Common.Timesheet.ChangedBy.Include()
            );
        }

        /// <summary>
        /// Applies both ends of a timesheet transition, the from-state and the to-state, as one
        /// action filter.
        /// </summary>
        [ApplicatorName("Timesheet/Audit/Action")]
        internal static IFilterApplicator Timesheet_Audit_Action(IFilterMeta filterMeta) {
            return new MultiApplicator("Timesheet/Audit/Action", new IFilterApplicator[] { 
                Timesheet_Audit_Action_From(filterMeta),
                Timesheet_Audit_Action_To(filterMeta)
            });
        }

        [ApplicatorName("Timesheet/Audit/Action/From")]
        internal static IFilterApplicator Timesheet_Audit_Action_From(IFilterMeta filterMeta) {
            // The resolver is kept in a local so the load delegate can ask whether its value has
            // changed.
            var resolver = ResolverManager.Timesheet.Audit.Action.From(filterMeta);
            return new TransformingApplicator(
                resolver,
                ModifierManager.Common.Timesheet.FromState()
            ) {
                TransformForLoad = delegate(string value) {
                    // An unchanged value is passed through untransformed; only a changed value is
                    // treated as a transition tag.
                    if(!resolver.HasChanged()) {
                        return value;
                    }
                    // Looks up the transition from its tag so its from-state can drive the query.
                    var transition = TimesheetTransitions.FromTag(value);
                    // For the submit transition, the from-state filter gets the literal list
                    // "Deleted,NULL" instead of the transition's FromAssetState.
                    if(transition.Tag == "TimeSheet'Action'Submit") {
                        return "Deleted,NULL";
                    }
                    return transition.FromAssetState.ToString();
                },
                TransformForSave = delegate(string value) {
                    // The transformation only runs on load; saving through this applicator is
                    // unsupported and throws.
                    throw new InvalidOperationException();
                }
            };
        }

        [ApplicatorName("Timesheet/Audit/Action/To")]
        internal static IFilterApplicator Timesheet_Audit_Action_To(IFilterMeta filterMeta) {
            var resolver = ResolverManager.Timesheet.Audit.Action.To(filterMeta);
            // The To side follows the same HasChanged pass-through rule as From, but it has no
            // special case for any tag.
            return new TransformingApplicator(
                resolver,
                ModifierManager.Common.Timesheet.ToState()
            ) {
                TransformForLoad = delegate(string value) {
                    if(!resolver.HasChanged()) {
                        return value;
                    }
                    // A changed tag resolves to its transition's to-state, which is written as a
                    // string.
                    return TimesheetTransitions.FromTag(value).ToAssetState.ToString();
                },
                TransformForSave = delegate(string value) {
                    // Saving is unsupported, as it is for the From side.
                    throw new InvalidOperationException();
                }
            };
        }

        [ApplicatorName("Timesheet/Audit/CurrentState")]
        internal static IFilterApplicator Timesheet_Audit_CurrentState(IFilterMeta filterMeta) {
            return new DefaultApplicator(
                ResolverManager.Timesheet.Audit.CurrentState(filterMeta),
                ModifierManager.Common.Timesheet.CurrentState.Include()
            );
        }

        /// <summary>
        /// Returns the concrete TransformingApplicator type so Timesheet_Audit_Duration can call
        /// LoadValue on it.
        /// </summary>
        [ApplicatorName("Timesheet/Audit/StartDate")]
        internal static TransformingApplicator Timesheet_Audit_StartDate(IFilterMeta filterMeta) {
            var resolver = ResolverManager.Timesheet.Audit.StartDate(filterMeta);
            return new TransformingApplicator(
                resolver,
                ModifierManager.Common.QueryContext.StartDate()
            ) {
                TransformForLoad = delegate(string value) {
                    // Parses the stored value as a DB DateTime and drops the time of day.
                    Date dateTime = new ElviRa.DB.DateTime(value).ToDateTime().Date;
                    // Snaps to the start of the week as defined by TimesheetDateProvider and
                    // writes it in ISO form, so any day in a week loads as the same week start.
                    return TimesheetDateProvider.ToBeginningOfWeek(dateTime).ToIsoString();
                },
                TransformForSave = delegate(string value) {
                    // Saving is unsupported and throws.
                    throw new InvalidOperationException();
                }
            };
        }

        [ApplicatorName("Timesheet/Audit/Duration")]
        internal static IFilterApplicator Timesheet_Audit_Duration(IFilterMeta filterMeta) {
            var resolver = ResolverManager.Timesheet.Audit.Duration(filterMeta);
            // A separate StartDate applicator is built here because the end date depends on the
            // loaded start date.
            var startDateApplicator = Timesheet_Audit_StartDate(filterMeta);
            return new TransformingApplicator(
                resolver,
                ModifierManager.Common.Timesheet.LatestStartDate()
            ) {
                TransformForLoad = delegate(string value) {
                    // Reads the start date through the StartDate applicator's load path, then
                    // keeps only the date part.
                    Date weekStartDate = new ElviRa.DB.DateTime(startDateApplicator.LoadValue()).ToDateTime().Date;
                    // Snaps to the week start again before the duration is added, so the end date
                    // is always measured from a week boundary.
                    Date startDate = TimesheetDateProvider.ToBeginningOfWeek(weekStartDate);
                    // Duration text comes from resolver.LoadCurrentValue(), and Duration.Parse
                    // interprets it.
                    var duration = Duration.Parse(resolver.LoadCurrentValue());
                    // The result is the last day inside the range, not the first day after it. For
                    // example, if the duration adds 14 days to a week start, subtracting one day
                    // gives the 13th day after that start, which is the final day of the second
                    // week.
                    return duration.AddTo(startDate).AddDays(-1).ToIsoString();
                },
                TransformForSave = delegate(string value) {
                    // Saving is unsupported and throws.
                    throw new InvalidOperationException();
                }
            };
        }
    }
}
