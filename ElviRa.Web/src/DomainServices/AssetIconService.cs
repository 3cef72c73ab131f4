/*
 * Maps an asset type name, optionally in its template state, to an SVG icon id, and wraps that id
 * in a renderable icon control or in the control's rendered markup string. Every overload funnels
 * into the four-argument GetAssetIcon. That method looks the id up through GetIconId, builds an
 * IconModel with the fixed "asset-icon" class and returns a V1Svg. GetAssetIconMarkup then renders
 * that control to a string. The only shared state is the static read-only lookup table.
 */
using System.Collections.Generic;
using ElviRa.Web.Controls;
using System.Web.UI;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class AssetIconService : IAssetIconService
    {
        public const string Namespace = @"http://ElviRa.IconService";

        /// <summary>
        /// The default string comparer matches keys exactly and case-sensitively, so "defect" or
        /// "Defect " falls back to the default icon. Several keys share one id, such as "Scope" and
        /// "Project" both giving "project". The keys "Backlog Item" and "Regression Test" contain a
        /// space.
        /// </summary>
        private static readonly Dictionary<string, string> IconIdByAssetType = new Dictionary<string, string>
        {
            {"Application", "app"},
            {"Attachment", "attachments"},
            {"Backlog Item", "story"},
            {"BuildProject", "pipeline"},
            {"BuildRun", "pipeline-run"},
            {"Bundle", "bundle"},
            {"ChangeSet", "changeset"},
            {"Community", "community"},
            {"Conversation", "expressionspace"},
            {"Defect", "defect"},
            {"DefectTemplate", "defect-template"},
            {"Delivery", "progressions"},
            {"Epic", "epic"},
            {"EpicTemplate", "epic-template"},
            {"Environment", "environment"},
            {"Expression", "expressionspace"},
            {"ExpressionSpace", "expressionspace"},
            {"Goal", "goal"},
            {"Grant", "app"},
            {"Idea", "idea"},
            {"IdeaForum", "ideaforum"},
            {"IdeaUser", "ideauser"},
            {"Issue", "issue"},
            {"Message", "notification-mail"},
            {"MessageReceipt", "notification-mail"},
            {"Member", "member"},
            {"MemberLabel", "membergroup"},
            {"Milestone", "milestone"},
            {"Page", "custom-page"},
            {"Project", "project"},
            {"RegressionPlan", "regression-plan"},
            {"RegressionSuite", "regression-suite"},
            {"RegressionTest", "regression-test"},
            {"Regression Test", "regression-test"},
            {"RegressionTestSet", "regression-testset"},
            {"Release", "release"},
            {"Request", "request"},
            {"RequestTemplate", "request-template"},
            {"Retrospective", "retrospective"},
            {"Schedule", "schedule"},
            {"Scope", "project"},
            {"ScopeLabel", "program"},
            {"Story", "story"},
            {"StoryTemplate", "story-template"},
            {"StrategicTheme", "strategic-theme"},
            {"Task", "task"},
            {"TaskTemplate", "task-template"},
            {"Team", "team"},
            {"Test", "test"},
            {"TestTemplate", "test-template"},
            {"TestRun", "regression-testset"},
            {"TestSet", "regression-testset"},
            {"TestSuite", "regression-suite"},
            {"Theme", "theme"},
            {"Timebox", "iteration"},
            {"Topic", "topic"},
            {"Link", "links"},
            {"OkrObjective", "target"},
            {"KeyResult", "progress"}
        };

        public string GetAssetIconMarkup(string assetType)
        {
            // Each shorter overload passes null for the arguments it lacks, so no state, color or
            // title is applied.
            return GetAssetIconMarkup(assetType, null, null, null);
        }

        public string GetAssetIconMarkup(string assetType, AssetState? assetState)
        {
            return GetAssetIconMarkup(assetType, assetState, null, null);

        }

        public string GetAssetIconMarkup(string assetType, AssetState? assetState, string color)
        {
            return GetAssetIconMarkup(assetType, assetState, color, null);
        }

        public string GetAssetIconMarkup(string assetType, AssetState? assetState, string color, string title)
        {
            // Builds the full control first and only then renders it; callers that need the
            // control itself use GetAssetIcon instead.
            var iconRenderer = GetAssetIcon(assetType, assetState, color, title);
            return iconRenderer.RenderToString();
        }

        public V1ControlRenderer GetAssetIcon(string assetType)
        {
            return GetAssetIcon(assetType, null, null, null);
        }

        public V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState)
        {
            return GetAssetIcon(assetType, assetState, null, null);
        }

        public V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState, string color)
        {
            return GetAssetIcon(assetType, assetState, color, null);
        }

        public V1ControlRenderer GetAssetIcon(string assetType, AssetState? assetState, string color, string title)
        {
            var modelIconId = GetIconId(assetType, assetState);
            var modelClass = "asset-icon";
            // When no title is given, the icon id doubles as the title, so a "Defect" icon without
            // a title gets the title "defect".
            var modelTitle = string.IsNullOrEmpty(title) ? modelIconId : title;
            
            // Color is set after construction and stays null when the caller gave none.
            var iconModel = new IconModel(modelIconId, modelTitle, modelClass)
            {
                Color = color
            };

            return new V1Svg(iconModel);
        }

        public string GetIconId(string assetType, AssetState? assetState)
        {
            // Fallback id returned for any name that is missing from the table.
            const string pinkyAssetTypeIconId = "pinky";

            var assetTypeName = GetAssetTypeName(assetType, assetState);

            string assetTypeIconId;
            // Example: "Story" in the Template state becomes "StoryTemplate" and yields
            // "story-template". "Goal" in that state becomes "GoalTemplate", which has no entry,
            // and yields "pinky". An unknown type such as "Widget" with no state also yields
            // "pinky".
            return IconIdByAssetType.TryGetValue(assetTypeName, out assetTypeIconId) ? assetTypeIconId : pinkyAssetTypeIconId;
        }

        private string GetAssetTypeName(string assetType, AssetState? assetState)
        {
             // Only the Template state changes the lookup key, by appending "Template" to the type
             // name; a null state or any other state leaves the name unchanged.
             return assetState.HasValue && assetState == AssetState.Template ? $"{assetType}Template" : assetType;
        }
    }
}
