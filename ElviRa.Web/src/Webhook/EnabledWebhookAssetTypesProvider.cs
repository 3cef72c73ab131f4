/*
 * Exposes the webhook-enabled asset types: a fixed list of type names, looked up in the meta model
 * and kept only when visible. The LINQ query is lazy, so the lookup and visibility check run again
 * each time the property is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Webhook
{
    public class EnabledWebhookAssetTypesProvider : IProvideEnabledWebhookAssetTypes
    {
        public EnabledWebhookAssetTypesProvider(IMetaModel metaModel, IVisibilityManager visibilityManager)
        {
            EnabledWebhookAssetTypes = _staticEnabledAssetTypes.Select(metaModel.GetAssetType)
                .Where(visibilityManager.IsVisible);
        }

        public IEnumerable<IAssetType> EnabledWebhookAssetTypes { get; }

        private static readonly IEnumerable<string> _staticEnabledAssetTypes = new[]
        {
            "Attachment",
            "Conversation",
            "Defect",
            "Epic",
            "Expression",
            "Issue",
            "Member",
            "Request",
            "Scope",
            "Story",
            "Task",
            "Team",
            "Test",
            "TestSet",
            "Theme",
            "Timebox",
            "Goal"
        };
    }
}
