/*
 * Prefills a new timebox created from a scope or a schedule with its schedule, a numbered name,
 * begin and end dates, a default state and the logged-in member as owner. One lookup query on the
 * schedule returns the timebox length and gap, the latest end date and count of non-deleted
 * timeboxes, and the earliest begin date of non-deleted scheduled scopes. The new dates follow
 * from these values. Other contexts return false, and any failure is rethrown as a DataException
 * naming the context.
 */
using System;
using ElviRa.Contract;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Localization;

namespace ElviRa.Domain.Initializers {

    public class TimeboxInitializer : IAssetInitializer {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
            try {
                IAssetType scope = meta.GetAssetType("Scope");
                IAssetType scheduleAssetType = meta.GetAssetType("Schedule");
                // Because && binds tighter than ||, this returns false for a null context, a null
                // oid, or a context that is neither a scope nor a schedule.
                if((context == null) || (context.IsNull) || !context.AssetType.Is(scope) && !context.AssetType.Is(scheduleAssetType)) {
                    return false;
                }
                //When Scope.AddScheduledScope(), we query the scope instance to find out schedule for the scope.
                IAttributeDefinition attrScopeScheduleDef = meta.GetAttributeDefinition("Scope.Schedule");
                //When Schedule.CreateTimebox(), the initializer will find out the last beginDate/endDate in the schedule.
                IAttributeDefinition attrLastBeginDate = meta.GetAttributeDefinition("Schedule.ScheduledScopes[AssetState!='Deleted'].BeginDate.@MinDate");
                IAttributeDefinition attrLastBoxTimeLengthDef = meta.GetAttributeDefinition("Schedule.TimeboxLength");
                IAttributeDefinition attrLastBoxTimeGapDef = meta.GetAttributeDefinition("Schedule.TimeboxGap");
                IAttributeDefinition attrLastEndDateDef = meta.GetAttributeDefinition("Schedule.Timeboxes[AssetState!=\"Deleted\"].EndDate.@MaxDate");
                IAttributeDefinition attrLastBoxNumberDef = meta.GetAttributeDefinition("Schedule.Timeboxes[AssetState!=\"Deleted\"].@Count");
                //Timebox attributes.
                IAttributeDefinition attrTimeboxScheduleDef = meta.GetAttributeDefinition("Timebox.Schedule");
                IAttributeDefinition attrTimeboxNameDef = meta.GetAttributeDefinition("Timebox.Name");
                IAttributeDefinition attrTimeboxBeginDateDef = meta.GetAttributeDefinition("Timebox.BeginDate");
                IAttributeDefinition attrTimeboxEndDateDef = meta.GetAttributeDefinition("Timebox.EndDate");
                IAttributeDefinition attrTimeboxOwnerDef = meta.GetAttributeDefinition("Timebox.Owner");
                IAttributeDefinition attrState = meta.GetAttributeDefinition("Timebox.AssetState");
                //Scope context -> querying schedule relation off of scope. Schedule context -> querying for id off of schedule
                IAttributeDefinition whereAttribute = (context.AssetType.Is(scope)) ? attrScopeScheduleDef : scheduleAssetType.IDAttribute;
                var lookupQuery = new Query2(context, whereAttribute, false);
                lookupQuery.Selection.Add(attrLastBeginDate);
                lookupQuery.Selection.Add(attrLastBoxTimeLengthDef);
                lookupQuery.Selection.Add(attrLastBoxTimeGapDef);
                lookupQuery.Selection.Add(attrLastEndDateDef);
                lookupQuery.Selection.Add(attrLastBoxNumberDef);
                AssetList lookupResults = svc.Retrieve(lookupQuery).Assets;
                // A scope with no schedule is rejected with its own message, which the catch below
                // then wraps again.
                if (context.AssetType.Is(scope) && lookupResults.Count == 0) {
                    throw new DataException("Scope is not assigned to a Schedule");
                }
                Asset scheduleAsset = lookupResults[0];
                // Length and gap are read as Duration; a value of another type fails here and ends
                // in the DataException.
                var timeboxLengthDuration = (Duration) scheduleAsset.GetAttribute(attrLastBoxTimeLengthDef).Value;
                var timeGapBtwBoxDuration = (Duration) scheduleAsset.GetAttribute(attrLastBoxTimeGapDef).Value;
                var boxNumber = 0;
                if(scheduleAsset.GetAttribute(attrLastBoxNumberDef).Value != DB.Null) {
                    // The count arrives as a double and is truncated to int. With no timeboxes it
                    // is DB.Null, and the number stays 0.
                    boxNumber = (int) (double) scheduleAsset.GetAttribute(attrLastBoxNumberDef).Value;
                }
                // The name is the localized word for Timebox followed by the next number; for
                // example, 3 existing timeboxes give number 4.
                var timeboxName = Locator.Resolve<ILocalizerResolver>().Resolve("Timebox") + " " + (boxNumber + 1);
                // Today's local date is the fallback when the schedule has neither timeboxes nor a
                // dated scheduled scope.
                var lastEndDate = meta.LocalNow.Date;
                if(scheduleAsset.GetAttribute(attrLastEndDateDef).Value != DB.Null) {
                    // For example, a latest end on day 10 and a one-day gap give a begin on day
                    // 11, with AddTo adding the gap to that date.
                    lastEndDate = timeGapBtwBoxDuration.AddTo((DateTime) scheduleAsset.GetAttribute(attrLastEndDateDef).Value);
                } else {
                    if(scheduleAsset.GetAttribute(attrLastBeginDate).Value != DB.Null) {
                        lastEndDate = (DateTime) scheduleAsset.GetAttribute(attrLastBeginDate).Value;
                    }
                }
                // The end is the begin plus the timebox length; for example, a begin on day 11
                // with a 14-day length ends on day 25.
                var timeboxEndDate = timeboxLengthDuration.AddTo(lastEndDate);
                IAssetType stateAssetType = meta.GetAssetType("State");
                IAttributeDefinition stateCodeAttr = meta.GetAttributeDefinition("State.Code");
                IAttributeDefinition timeboxStateAttr = meta.GetAttributeDefinition("Timebox.State");
                var defaultState = LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultIterationStateCode);
                if(string.IsNullOrEmpty(defaultState)) {
                    // An unset configured state code falls back to FUTR.
                    defaultState = "FUTR";
                }
                // The state code is mapped to a state oid through TimeboxStateList.
                Oid futureState = new TimeboxStateList(meta)[defaultState];
                asset.SetAttributeValue(timeboxStateAttr, futureState);

                // The timebox's schedule is the oid of the looked-up asset, not the context
                // itself.
                asset.SetAttributeValue(attrTimeboxScheduleDef, scheduleAsset.Oid);
                asset.SetAttributeValue(attrTimeboxNameDef, timeboxName);
                asset.SetAttributeValue(attrTimeboxBeginDateDef, lastEndDate);
                asset.SetAttributeValue(attrTimeboxEndDateDef, timeboxEndDate);
                asset.SetAttributeValue(attrTimeboxOwnerDef, svc.LoggedIn);
                return true;
            } catch(Exception e) {
                throw new DataException("Cannot initialize Timebox for context " + context, e);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
            return false;
        }
    } // TimeboxInitializer
} // Initializers
