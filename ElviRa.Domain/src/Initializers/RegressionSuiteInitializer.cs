/*
 * Fills a new regression suite from the regression plan it is created under. The plan's scope,
 * found through the plan type's ScopeRelation, is loaded into the suite's own scope relation, and
 * the plan is linked via RegressionPlan. Any other or missing context gives false. Failures become
 * a DataException that names the context.
 */
using System;

using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {
  public class RegressionSuiteInitializer : IAssetInitializer {

    #region IAssetInitializer Members

    public bool InitializeNewAsset (Asset asset, Oid context, IServices svc, IMetaModel meta) {
      try {
        var regressionPlanType = meta.GetAssetType("RegressionPlan");

        if (context == null || context.IsNull) {
          return false;
        }
        if (context.AssetType.Is(regressionPlanType)) {
          return InitializeFromRegressionPlan(asset, context, svc, meta);
        }
        return false;
      } catch (Exception ex) {
        throw new DataException("Cannot initialize RegressionSuite for context " + context, ex);
      }
    }

    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }

    #endregion
    private bool InitializeFromRegressionPlan(Asset suite, Oid planOid, IServices svc, IMetaModel meta) {
      // The scope attribute comes from the plan's type rather than a fixed name, and GetOnlyAsset
      // reads the single plan row.
      IAttributeDefinition planScopeAttribute = planOid.AssetType.ScopeRelation;
      Query2 planQuery = new Query2(planOid);
      planQuery.Select(planScopeAttribute);
      Asset planData = svc.Retrieve(planQuery).GetOnlyAsset();

      // The suite's scope attribute is likewise taken from its own type's ScopeRelation.
      suite.LoadAttribute(suite.AssetType.ScopeRelation, planData.GetAttributeValue(planScopeAttribute));
      suite.SetAttributeValue("RegressionPlan", planOid);
      
      return true;
    }


  }

}
