/*
 * Turns a story into a new epic within one save batch. The epic is created with the story oid as
 * context and is queued first. Any Requests and Ideas values that were added to the new epic are
 * then removed from the story, so the two do not both hold them. Executing the batch saves both
 * changes together, and the new epic's oid is returned.
 */
using System.Collections;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Operations
{ 
    public class BreakdownStory : BaseOperationExecutor 
    {
        public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment)
        {
            var assetSaver = svc.SaveBatch(SaveReason.BreakdownWorkitem, changeComment);

            var newEpic = svc.GetNewAsset(Epic, oid);
            assetSaver.SaveAsset(newEpic);

            // A bare asset holding only the story oid records just the removals to be saved.
            var targetAsset = new StandardAsset(oid);

            IAttribute epicRequests = newEpic.GetAttribute(EpicRequests);
            if (epicRequests != null)
            {
                targetAsset.RemoveAttributeValues(StoryRequests, epicRequests.AddedValues);
            }

            IAttribute ideas = newEpic.GetAttribute(Ideas);
            if (ideas != null)
            {
                targetAsset.RemoveAttributeValues(Ideas, ideas.AddedValues);
            }

            assetSaver.SaveAsset(targetAsset);

            // Nothing is written until Execute runs, so both queued changes go out in the same
            // batch.
            assetSaver.Execute();

            return newEpic.Oid;
        }

        private IAssetType Epic
        {
            get { return MetaModel.GetAssetType("Epic"); }
        }

        private IAttributeDefinition EpicRequests
        {
            get { return MetaModel.GetAttributeDefinition("Epic.Requests"); }
        }

        private IAttributeDefinition StoryRequests
        {
            get { return MetaModel.GetAttributeDefinition("Story.Requests"); }
        }

        private IAttributeDefinition Ideas
        {
            get { return MetaModel.GetAttributeDefinition("BaseAsset.Ideas"); }
        }
    }
}
