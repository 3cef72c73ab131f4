/*
 * Central contract for building application URLs: detail, hover and permalink paths, gadget and
 * entity paths, MVC and Web API routes, and asset action URLs. Most asset methods come in pairs
 * that take either an Oid or its string token, and the Template variants take an asset type
 * instead of a single asset.
 */
namespace ElviRa.Web.Models {
    using System;
    using ElviRa.Utility;
    using ElviRa.Web.Feed;

    public interface IUrlResolver {
        bool SupportsDetail(string assetType);

        bool SupportsDetail(Oid oid);

        string DetailPath(string oidToken);
        string DetailPath(Oid oid);

        string DetailPathTemplate(IAssetType assetType);

        string HoverPath(string oidToken);

        string HoverPath(Oid oid);

        string HoverPathTemplate(IAssetType assetType);
        string Permalink(string oidToken);
        string Permalink(Oid oid);

        /// <summary>
        /// Marked Obsolete, so every call site gets a compiler warning.
        /// </summary>
        [Obsolete("Should use MVC actions")]
        string PagePath(string pageId);
        string NotificationFeedPath(NotificationFeedType feedType);
        string GadgetPath(string gadgetPath);
        string GadgetPath(object args);
        string EntityPath(string id);
        string EntityPath(object parms);

        string GetAssetSummaryUrl(Oid oid);
        string GetAssetSummaryUrl(string oidToken);
        string GetAssetUrl(Oid oid, string actionName);
        string GetAssetUrl(string oidToken, string actionName);
        string GetAssetActionUrl(string oidToken, string actionName);
        string GetAssetShowUrl(Oid oid);
        string GetAssetShowUrl(string oidToken);
        string DefaultPage();
        string TagSearchApi(string field);
        string V1Query();
        string V1Rest();
        string WidgetPage(string widgetPath);
        /// <summary>
        /// Optional defaults such as this null are compiled into each caller, so changing one
        /// requires the callers to be rebuilt.
        /// </summary>
        string Conversations(object options = null);
        string BlockingIssuesPath(string oidToken);
        string MvcAction(string action, string controller, object routeData= null);
        /// <summary>
        /// Takes an expression tree rather than a delegate, so the target action arrives as data
        /// that an implementation can inspect rather than run.
        /// </summary>
        string MvcAction<TController>(System.Linq.Expressions.Expression<Action<TController>> action);
        string MvcDefaultAction(string controller);
        string WebApi(string routeName, object routeValues = null);
        string ExpressAboutPath(string oidToken);
        string ContextualCommunitySiteUrl(string cid);
        V1Url UtmUrl(string url, string campaign);
        string SearchPathTemplate(IAssetType definitionRelatedAssetType);
    }
}
