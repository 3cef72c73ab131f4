/*
 * Prefills a new test set from a regression suite. One query reads the suite's name, description,
 * estimate, reference, owner, tags and its plan's scope, and these are written to the matching
 * test set attributes. The method returns false on every path, including after copying, and other
 * contexts leave the asset unchanged. Errors are wrapped in a DataException naming the context.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers
{
  public class TestSetInitializer : IAssetInitializer
  {

    #region IAssetInitializer Members

    public bool InitializeNewAsset (Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        var regressionSuiteType = meta.GetAssetType("RegressionSuite");

        if (context == null || context.IsNull) {
          return false;
        }

        if (context.AssetType.Is(regressionSuiteType)) {
          var nameAtt = meta.GetAttributeDefinition("RegressionSuite.Name");
          var descriptionAtt = meta.GetAttributeDefinition("RegressionSuite.Description");
          var estimateAtt = meta.GetAttributeDefinition("RegressionSuite.Estimate");
          var referenceAtt = meta.GetAttributeDefinition("RegressionSuite.Reference");
          // The scope is reached through the suite's RegressionPlan by this attribute path and is
          // later written to TestSet.Scope.
          var scopeAtt = meta.GetAttributeDefinition("RegressionSuite.RegressionPlan.Scope");
          var ownersAtt = meta.GetAttributeDefinition("RegressionSuite.Owner");
          var taggedWithAtt = meta.GetAttributeDefinition("RegressionSuite.TaggedWith");

          var query = new Query2(context);

          query.Selection.Add(nameAtt);
          query.Selection.Add(descriptionAtt);
          query.Selection.Add(estimateAtt);
          query.Selection.Add(referenceAtt);
          query.Selection.Add(scopeAtt);
          query.Selection.Add(ownersAtt);
          query.Selection.Add(taggedWithAtt);
          var suiteData = svc.Retrieve(query).GetOnlyAsset();

          var testSetScopeAtt = meta.GetAttributeDefinition("TestSet.Scope");

          // Target attributes are looked up on the new asset's own type by short name, except
          // scope, which uses the TestSet.Scope definition.
          var assetType = asset.AssetType;

          asset.SetAttributeValue(assetType.GetAttributeDefinition("Name"), suiteData.GetAttributeValue(nameAtt));
          asset.SetAttributeValue(
                assetType.GetAttributeDefinition("Description"), suiteData.GetAttributeValue(descriptionAtt));
          asset.SetAttributeValue(assetType.GetAttributeDefinition("Estimate"),
                                  suiteData.GetAttributeValue(estimateAtt));
          asset.SetAttributeValue(
                assetType.GetAttributeDefinition("Reference"), suiteData.GetAttributeValue(referenceAtt));
          asset.SetAttributeValue(testSetScopeAtt,suiteData.GetAttributeValue(scopeAtt));
          // The suite's single Owner becomes one entry in the multi-value Owners, only when it is
          // set; the cast expects the value to be an Oid.
          if (!((Oid) suiteData.GetAttributeValue(ownersAtt)).IsNull) {
            asset.AddAttributeValue(
                  assetType.GetAttributeDefinition("Owners"), suiteData.GetAttributeValue(ownersAtt));
          }
          // All suite tags are added to TaggedWith, keeping any tags the test set already has.
          asset.AddAttributeValues(
                assetType.GetAttributeDefinition("TaggedWith"), suiteData.GetAttributeValues(taggedWithAtt));
        }

        return false;
      }
      catch (Exception ex)
      {
        throw new DataException("Cannot initialize TestSet for context " + context, ex);
      }
    }

    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }

    #endregion
  }
}
