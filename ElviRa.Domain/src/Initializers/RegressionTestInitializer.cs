/*
 * Prefills a new regression test from its context. A Scope context only sets RegressionTest.Scope.
 * A Test context is read in one query: its text fields, scope, category and tags are copied, and
 * the test is recorded as GeneratedFrom. Other or missing contexts give false, failures become a
 * DataException naming the context, and the context-list entry point does nothing.
 */
using System;

using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers {

  public class RegressionTestInitializer : IAssetInitializer {

    #region IAssetInitializer Members

    public bool InitializeNewAsset (Asset asset, Oid context, IServices svc, IMetaModel meta) {
      try {
        IAssetType scopeType = meta.GetAssetType("Scope");
        IAssetType testType = meta.GetAssetType("Test");

        if (context == null || context.IsNull) {
          return false;
        }

        // Scope is checked before Test, and the first matching type decides which helper runs.
        if (context.AssetType.Is(scopeType)) {
          return InitializeFromScope(asset, context, meta);
        }
        if (context.AssetType.Is(testType)) {
          return InitializeFromTest(asset, context, svc, meta);
        }
        
        return false;
      }
      catch (Exception ex) {
        throw new DataException("Cannot initialize RegressionTest for context " + context, ex);
      }
    }

    /// <summary>
    /// Sets only the scope and always reports success.
    /// </summary>
    private bool InitializeFromScope(Asset asset, Oid context, IMetaModel meta) {
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Scope"), context);
      return true;
    }

    /// <summary>
    /// Copies a test into the new regression test. The selected attributes are read back by short
    /// name and nine single values are set. Every TaggedWith value is added to the multi-value tag
    /// list, and GeneratedFrom points at the source test.
    /// </summary>
    private bool InitializeFromTest(Asset asset, Oid context, IServices svc, IMetaModel meta) {
      Query2 getTestAttributesQuery = new Query2(context);
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Name"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Scope"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Description"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Reference"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Category"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Setup"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Inputs"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Steps"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.ExpectedResults"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.Parent.Name"));
      getTestAttributesQuery.Selection.Add(meta.GetAttributeDefinition("Test.TaggedWith"));
      
      // GetOnlyAsset yields the single test row; values are read by plain names such as Name,
      // which match the tokens selected on the Test type.
      Asset testData = svc.Retrieve(getTestAttributesQuery).GetOnlyAsset();
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Name"), testData.GetAttributeValue("Name"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Scope"), testData.GetAttributeValue("Scope"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Description"), testData.GetAttributeValue("Description"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Reference"), testData.GetAttributeValue("Reference"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Category"), testData.GetAttributeValue("Category"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Setup"), testData.GetAttributeValue("Setup"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Inputs"), testData.GetAttributeValue("Inputs"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.Steps"), testData.GetAttributeValue("Steps"));
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.ExpectedResults"), testData.GetAttributeValue("ExpectedResults"));
      // Tags are added rather than set, so any values already on the new asset stay alongside
      // those from the test.
      asset.AddAttributeValues(meta.GetAttributeDefinition("RegressionTest.TaggedWith"), testData.GetAttributeValues("TaggedWith"));
      // testData.Oid is the retrieved test, the same asset as the context oid.
      asset.SetAttributeValue(meta.GetAttributeDefinition("RegressionTest.GeneratedFrom"), testData.Oid);

      return true;
    }

    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }

    #endregion
  }
}
