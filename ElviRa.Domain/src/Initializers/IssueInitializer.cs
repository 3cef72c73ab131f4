/*
 * Fills a new issue from one context asset. It finds which of four types from the meta model the
 * context has, queries that context for the attributes its branch needs, copies them onto the
 * issue, and links the context back through a multi-valued relation. It returns false for a null
 * context or an unhandled type and true once a branch has run. Any exception raised during the
 * lookups, queries or copies is rethrown as a DataException naming the context. The list variant
 * does nothing and returns false.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers
{
  /// <summary>
  /// Pre-fills an issue from a request, retrospective, primary workitem or epic.
  /// </summary>
  public class IssueInitializer : IAssetInitializer
  {

    #region IAssetInitializer Members

    /// <summary>
    /// Returns true only after one branch has written to the asset. A false result means the asset
    /// was left exactly as it was passed in.
    /// </summary>
    public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      // The try block also covers the meta model lookups, so a failure there is wrapped in the
      // same DataException as a failed query.
      try
      {
        // All four types are resolved before the null check, so these lookups run even when no
        // context is given.
        IAssetType requestType = meta.GetAssetType("Request");
        IAssetType retrospectiveType = meta.GetAssetType("Retrospective");
        IAssetType workitemType = meta.GetAssetType("PrimaryWorkitem");
        IAssetType epicType = meta.GetAssetType("Epic");

        // A null reference and a null Oid are both treated as no context, and the issue is not
        // touched.
        if (context == null || context.IsNull)
          return false;

        // Branches are tried in this order; the first type match wins.
        if (context.AssetType.Is(requestType))
        {
          IAttributeDefinition requestNameAtt = meta.GetAttributeDefinition("Request.Name");
          IAttributeDefinition requestDescAtt = meta.GetAttributeDefinition("Request.Description");
          IAttributeDefinition requestScopeAtt = meta.GetAttributeDefinition("Request.Scope");
          IAttributeDefinition requestSourceAtt = meta.GetAttributeDefinition("Request.Source");
          IAttributeDefinition requestRefAtt = meta.GetAttributeDefinition("Request.Reference");
          IAttributeDefinition requestedByAtt = meta.GetAttributeDefinition("Request.RequestedBy");

          IAttributeDefinition issueNameAtt = meta.GetAttributeDefinition("Issue.Name");
          IAttributeDefinition issueDescAtt = meta.GetAttributeDefinition("Issue.Description");
          IAttributeDefinition issueScopeAtt = meta.GetAttributeDefinition("Issue.Scope");
          IAttributeDefinition issueRequestsAtt = meta.GetAttributeDefinition("Issue.Requests");
          IAttributeDefinition issueSourceAtt = meta.GetAttributeDefinition("Issue.Source");
          IAttributeDefinition issueRefAtt = meta.GetAttributeDefinition("Issue.Reference");
          IAttributeDefinition issueIdentifiedByAtt = meta.GetAttributeDefinition("Issue.IdentifiedBy");

          // The query is built on the context Oid itself, so it reads only that one request and
          // the six attributes selected below.
          IQuery2 queryRequest = new Query2(context);
          queryRequest.Selection.Add(requestNameAtt);
          queryRequest.Selection.Add(requestDescAtt);
          queryRequest.Selection.Add(requestScopeAtt);
          queryRequest.Selection.Add(requestSourceAtt);
          queryRequest.Selection.Add(requestRefAtt);
          queryRequest.Selection.Add(requestedByAtt);
          // Assets[0] throws if the request cannot be read; the exception is wrapped below.
          Asset request = svc.Retrieve(queryRequest).Assets[0];

          // Each value is set just as it was retrieved, including empty ones. This replaces
          // whatever the issue already held for that attribute.
          asset.SetAttributeValue(issueNameAtt, request.GetAttribute(requestNameAtt).Value);
          asset.SetAttributeValue(issueDescAtt, request.GetAttribute(requestDescAtt).Value);
          asset.SetAttributeValue(issueScopeAtt, request.GetAttribute(requestScopeAtt).Value);
          asset.SetAttributeValue(issueSourceAtt, request.GetAttribute(requestSourceAtt).Value);
          asset.SetAttributeValue(issueRefAtt, request.GetAttribute(requestRefAtt).Value);
          // RequestedBy on the request maps to IdentifiedBy on the issue.
          asset.SetAttributeValue(issueIdentifiedByAtt, request.GetAttribute(requestedByAtt).Value);
          // The request is added to the multi-valued Requests, keeping a link back to the source.
          asset.AddAttributeValue(issueRequestsAtt, context);

          return true;
        }
        else if (context.AssetType.Is(retrospectiveType))
        {
          IAttributeDefinition retScopeAtt = meta.GetAttributeDefinition("Retrospective.Scope");
          IAttributeDefinition retTeamAtt = meta.GetAttributeDefinition("Retrospective.Team");

          IAttributeDefinition issueScopeAtt = meta.GetAttributeDefinition("Issue.Scope");
          IAttributeDefinition issueTeamAtt = meta.GetAttributeDefinition("Issue.Team");
          IAttributeDefinition issueRetrospectivesAtt = meta.GetAttributeDefinition("Issue.Retrospectives");

          // Only the two attributes copied below are selected, so the retrospective query stays
          // this narrow.
          IQuery2 queryRetrospective = new Query2(context);
          queryRetrospective.Selection.Add(retScopeAtt);
          queryRetrospective.Selection.Add(retTeamAtt);
          // Only scope and team come from the retrospective; name and description stay empty.
          Asset retrospective = svc.Retrieve(queryRetrospective).Assets[0];

          // Scope and team are set even when the retrospective has none, which clears any value
          // the issue already had.
          asset.SetAttributeValue(issueScopeAtt, retrospective.GetAttribute(retScopeAtt).Value);
          asset.SetAttributeValue(issueTeamAtt, retrospective.GetAttribute(retTeamAtt).Value);
          // The retrospective is added to the issue's Retrospectives relation.
          asset.AddAttributeValue(issueRetrospectivesAtt, context);
          return true;
        }
        else if (context.AssetType.Is(workitemType))
        {
          IAttributeDefinition workitemScopeAtt = meta.GetAttributeDefinition("PrimaryWorkitem.Scope");
          IAttributeDefinition workitemTeamAtt = meta.GetAttributeDefinition("PrimaryWorkitem.Team");

          IAttributeDefinition issueScopeAtt = meta.GetAttributeDefinition("Issue.Scope");
          IAttributeDefinition issueTeamAtt = meta.GetAttributeDefinition("Issue.Team");
          IAttributeDefinition issueBlockedWorkitemsAtt = meta.GetAttributeDefinition("Issue.BlockedPrimaryWorkitems");

          IQuery2 queryWorkitem = new Query2(context);
          queryWorkitem.Selection.Add(workitemScopeAtt);
          queryWorkitem.Selection.Add(workitemTeamAtt);
          // GetOnlyAsset expects exactly one workitem row.
          Asset workitem = svc.Retrieve(queryWorkitem).GetOnlyAsset();

          // As in the retrospective branch, empty values from the workitem still overwrite the
          // issue's scope and team.
          asset.SetAttributeValue(issueScopeAtt, workitem.GetAttribute(workitemScopeAtt).Value);
          asset.SetAttributeValue(issueTeamAtt, workitem.GetAttribute(workitemTeamAtt).Value);
          // Starting from a workitem marks that workitem as blocked by the new issue.
          asset.AddAttributeValue(issueBlockedWorkitemsAtt, context);
          return true;
        }
        else if (context.AssetType.Is(epicType))
        {
          IAttributeDefinition epicScopeAtt = meta.GetAttributeDefinition("Epic.Scope");

          IAttributeDefinition issueScopeAtt = meta.GetAttributeDefinition("Issue.Scope");
          IAttributeDefinition issueBlockedEpicsAtt = meta.GetAttributeDefinition("Issue.BlockedEpics");

          // Only Scope is selected because it is the only value this branch copies from the epic.
          IQuery2 queryEpic = new Query2(context);
          queryEpic.Selection.Add(epicScopeAtt);
          // This branch uses GetOnlyAsset, as the workitem branch does, while the request and
          // retrospective branches take Assets[0].
          Asset epic = svc.Retrieve(queryEpic).GetOnlyAsset();

          // An epic gives only its scope; unlike the workitem branch, no team is copied.
          asset.SetAttributeValue(issueScopeAtt, epic.GetAttribute(epicScopeAtt).Value);
          // The epic is recorded as blocked by the new issue.
          asset.AddAttributeValue(issueBlockedEpicsAtt, context);
          return true;
        }

        // A context of any other type falls through every branch and is reported as not
        // initialized.
        return false;
      }
      catch (Exception ex)
      {
        // The original exception is kept as the inner exception, and the context's string form is
        // added to the message.
        throw new DataException("Cannot initialize Issue for context " + context, ex);
      }
    }

    /// <summary>
    /// Context lists are not handled for issues. The asset stays unchanged and false is returned,
    /// even when the list holds a request or epic that InitializeNewAsset could use.
    /// </summary>
    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }
    #endregion
  }
}
