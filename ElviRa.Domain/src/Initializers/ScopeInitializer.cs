/*
 * Creates a child Scope under an existing Scope. The parent is read once for its end date, build
 * projects and planning level, plus its schedule when the scope-schedule setting has a value. The
 * new scope then gets the parent, a begin date of today, the logged-in user as owner, the copied
 * values, and the planning level ranked after the parent's. Contexts that are not a Scope return
 * false.
 */
using System;
using System.Linq;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {
	public class ScopeInitializer : IAssetInitializer {
		public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta) {
			try {
				var scopeAssetType = meta.GetAssetType("Scope");
				if (context == null || context.IsNull || !context.AssetType.Is(scopeAssetType)) {
					return false;
				}

				var beginAttribute = meta.GetAttributeDefinition("Scope.BeginDate");
				var endAttribute = meta.GetAttributeDefinition("Scope.EndDate");
				var parentAttribute = meta.GetAttributeDefinition("Scope.Parent");
				var ownerAttribute = meta.GetAttributeDefinition("Scope.Owner");
				var buildProjects = meta.GetAttributeDefinition("Scope.BuildProjects");
				var scheduleAttribute = meta.GetAttributeDefinition("Scope.Schedule");
				var planningLevelAttribute = meta.GetAttributeDefinition("Scope.PlanningLevel");
				// Any non-empty configuration value turns schedule copying on. The same flag gates
				// both selecting and copying the attribute, so the two uses must stay in step.
				bool useSchedules = !string.IsNullOrEmpty(LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultScopeScheduleRelation));

				var query = new Query2(context);
				query.Selection.Add(endAttribute);
				query.Selection.Add(buildProjects);
				query.Selection.Add(planningLevelAttribute);

				if (useSchedules) {
					query.Selection.Add(scheduleAttribute);
				}

				var toCopyFrom = svc.Retrieve(query).Assets[0];

				// The meta model must also be an ITimeProvider; otherwise the cast throws and the
				// error is rewrapped below.
				var getLocalDate = (ITimeProvider)meta;
				var now = getLocalDate.LocalNow.Date;
				var projEnd = new DB.DateTime(toCopyFrom.GetAttribute(endAttribute).Value);

				// A parent end date that is missing or not after today leaves the child
				// open-ended. With today the 10th, a parent ending on the 5th or the 10th gives
				// null, while one ending on the 20th is copied.
				object endDateValue = projEnd.IsNull || projEnd.ToDateTime() <= now ? DB.Null : projEnd.Value;
				asset.SetAttributeValue(parentAttribute, context);
				asset.SetAttributeValue(beginAttribute, now);
				asset.SetAttributeValue(endAttribute, endDateValue);
				asset.SetAttributeValue(ownerAttribute, svc.LoggedIn);
				if (useSchedules) {
					asset.SetAttributeValue(scheduleAttribute, toCopyFrom.GetAttribute(scheduleAttribute).Value);
				}

				foreach (var build in toCopyFrom.GetAttribute(buildProjects).Values) {
					asset.AddAttributeValue(buildProjects, build);
				}

				SetPlanningLevel(asset, svc, meta, toCopyFrom);
				return true;
			} catch (Exception ex) {
				throw new DataException("Cannot initialize Scope for context " + context, ex);
			}
		}

		public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
			return false;
		}

		/// <summary>
		/// Picks the open planning level ranked just after the parent's in default order, or keeps
		/// the parent's own level when it is last. For levels A, B, C and a parent at B, the child
		/// gets C; a parent at C gives index 3, where there is nothing, so the child keeps C.
		/// </summary>
		private static void SetPlanningLevel(Asset asset, IServices services, IMetaModel meta, Asset scope) {
			var currentPlanningLevelMoment = (Oid)scope.GetAttributeValue("PlanningLevel");
			if (currentPlanningLevelMoment == Oid.Null) {
				return;
			}
			var planningLevelType = meta.GetAssetType("PlanningLevel");
			var sortedQuery = new Query2(planningLevelType);
			var defaultOrderBy = planningLevelType.DefaultOrderByAttribute;
			sortedQuery.OrderBy = sortedQuery.OrderBy.MajorSort(defaultOrderBy, Order.Ascending);
			sortedQuery.Filter.Exclude(planningLevelType.GetAttributeDefinition("AssetState"), AssetState.Closed);
			var planningLevels = services.Retrieve(sortedQuery).Assets;
			int indexOfScopePlanningLevel = planningLevels.IndexOf(currentPlanningLevelMoment);
			int indexOfChildPlanningLevel = indexOfScopePlanningLevel + 1;
			var childPlanningLevel = planningLevels.ElementAtOrDefault(indexOfChildPlanningLevel);
			if (childPlanningLevel != null) {
				asset.SetAttributeValue("PlanningLevel", childPlanningLevel.Oid);
				return;
			}
			if (indexOfChildPlanningLevel >= planningLevels.Count) {
				asset.SetAttributeValue("PlanningLevel", currentPlanningLevelMoment);
			}
		}
	}
}
