/*
 * Fills a new Epic from whatever it is created from. InitializeNewAsset checks the context's type
 * against Scope, Epic, Story, Request and Idea in that order and hands off to a single helper; the
 * first match wins, and an unmatched type returns true with the asset untouched. The Epic, Story
 * and Request helpers each retrieve the source asset with a Query2 that selects just the
 * attributes they copy, then copy or add those values onto the new epic. A child epic also
 * receives the category that follows its parent's in the scope's ordered category list.
 */
using System;
using System.Linq;
using ElviRa.Meta;
using static ElviRa.Extensions;
using static ElviRa.Services;
using ElviRa.Utility.Extensions;

namespace ElviRa.Domain.Initializers
{
    public class EpicInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            IAssetType scopeType = meta.GetAssetType("Scope");
            IAssetType storyType = meta.GetAssetType("Story");
            IAssetType epicType = meta.GetAssetType("Epic");
            IAssetType requestType = meta.GetAssetType("Request");
            IAssetType ideaType = meta.GetAssetType("Idea");

            // A missing context yields false before any type is checked.
            if (context == null || context.IsNull) { return false; }

            if (context.AssetType.Is(scopeType)) { return this.InitializeFromScope(asset, context); }
            if (context.AssetType.Is(epicType)) { return this.InitalizeFromEpic(asset, context, svc, meta); }
            if (context.AssetType.Is(storyType)) { return this.InitalizeFromStory(asset, context, svc); }
            if (context.AssetType.Is(requestType)) { return this.InitalizeFromRequest(asset, context, svc); }
            if (context.AssetType.Is(ideaType)) { return this.InitializeFromIdea(asset, context, svc); }
            return true;
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }

        private bool InitializeFromIdea(Asset asset, Oid context, IServices svc)
        {
            // Idea values go through QueryingAttributeInitializer, which is given the Summary/Name
            // and Description pairs and the Ideas value. They are applied when Execute runs, and
            // its result becomes this method's result.
            var init = new QueryingAttributeInitializer(context, asset, svc);
            init.Copy("Summary", "Name");
            init.Copy("Description", "Description");
            init.Set("Ideas", context.Key);
            return init.Execute();
        }

        private bool InitializeFromScope(Asset asset, Oid context)
        {
            // A Scope context needs no query; the oid itself becomes the epic's Scope.
            asset.SetAttributeValue("Scope", context);
            return true;
        }

        private bool InitalizeFromEpic(Asset asset, Oid context, IServices services, IMetaModel meta)
        {
            // The parent epic is stored as Super before anything is copied from it.
            asset.SetAttributeValue("Super", context);
            var properties = "Name,Description,Scope,Reference,Source,Risk,Category,Team".Split(',');
            var references = "Owners".Split(',');

            // Custom attributes that are not canned are also selected and copied, so the child
            // gets the parent's values for them.
            var customAttributes = asset.AssetType.GetAllAttributeDefinitions().Where(def => def.IsCustom && !def.IsCanned).ToArray();

            var query = new Query2(context);
            // Query2.Select is passed as a method group. Each name copied below is selected here
            // so that the retrieved parent carries its value.
            Array.ForEach(properties, query.Select);
            Array.ForEach(references, query.Select);
            customAttributes.ForEach(query.Select);

            var result = services.Retrieve(query);
            // The context was already checked to be an Epic, so the first asset of the result is
            // taken as the parent.
            Asset epic = result.Assets[0];

            customAttributes.ForEach(def => asset.InsersectingCopy(def.Name, epic));

            foreach (var property in properties)
            {
                asset.InsersectingCopy(property, epic);
            }

            foreach (var reference in references)
            {
                var newValues = epic.GetAttributeValues(reference);
                // A null Owners value is skipped instead of being passed on; otherwise the
                // parent's owners are added to the new epic's set.
                if (newValues != null)
                {
                    asset.AddAttributeValues(reference, epic.GetAttributeValues(reference));
                }
            }

            // Category is handled last, so when a next category exists it replaces the Category
            // just copied from the parent.
            SetCategory(asset, services, meta, epic);

            return true;
        }

        /// <summary>
        /// Lists the EpicCategory assets that are not Dead and whose selected schemes include the
        /// parent's Scope, sorted ascending by the type's default order. It then moves the new epic
        /// to the category right after the parent's. Example: with categories ordered A, B, C and
        /// the parent on B, the result is C; with the parent on C there is no next element, so the
        /// copied Category stays.
        /// </summary>
        private static void SetCategory(Asset asset, IServices services, IMetaModel meta, Asset epic) {
            var epicCategoryOid = (Oid) epic.GetAttributeValue("Category");

            // A parent without a category skips the query and leaves the copied value as it is.
            if(epicCategoryOid == Oid.Null)
                return;

            var epicCategoryType = meta.GetAssetType("EpicCategory");
            var query = new Query2(epicCategoryType);
            query.Selection.Add(epicCategoryType.GetAttributeDefinition("SelectedInSchemes"));
            query.OrderBy = query.OrderBy.MajorSort(epicCategoryType.DefaultOrderByAttribute, Order.Ascending);
            // Dead categories are excluded, so they neither hold a position nor get chosen.
            query.Filter.Exclude(epicCategoryType.GetAttributeDefinition("AssetState"), AssetState.Dead);
            query.Filter.Include(epicCategoryType.GetAttributeDefinition("SelectedInSchemes.Scopes"), epic.GetAttributeValue("Scope"));

            var response = services.Retrieve(query);
            var epicCategories = response.Assets;
            var epicCategoryIndex = epicCategories.IndexOf(epicCategoryOid);

            // ElementAtOrDefault returns null past the end of the list instead of throwing, which
            // the null check below relies on.
            var selectedCategory = epicCategories.ElementAtOrDefault(epicCategoryIndex + 1);

            if (selectedCategory != null)
            {
                asset.SetAttributeValue("Category", selectedCategory.Oid);
            }
        }
        
        private bool InitalizeFromStory(Asset asset, Oid context, IServices services)
        {
            // The story's Super and RequestedBy are among the plain values copied onto the epic.
            var properties = "Name,Description,Scope,Reference,Source,Super,RequestedBy".Split(',');
            var relations = "BlockingIssues,Requests,Ideas".Split(',');
            var multiValueRelations = "Attachments,Links".Split(',');

            var query = new Query2(context);
            Array.ForEach(properties, query.Select);
            Array.ForEach(relations, query.Select);
            Array.ForEach(multiValueRelations, query.Select);

            var result = services.Retrieve(query);
            Asset story = result.Assets[0];

            foreach (var property in properties)
            {
                asset.InsersectingCopy(property, story);
            }

            // BlockingIssues, Requests and Ideas are added to whatever the epic already holds;
            // they do not replace it.
            foreach (var relation in relations)
            {
                asset.AddAttributeValues(relation, story.GetAttributeValues(relation));
            }

            foreach (var relation in multiValueRelations)
            {
                // Attachments and Links are assigned one oid at a time through
                // AssignAttributeValue rather than added as a set.
                var oids = story.GetAttributeValues(relation).Cast<Oid>().ToList();
                IAttributeDefinition attributeDef = asset.AssetType.GetAttributeDefinition(relation);
                oids.ForEach(oid => asset.AssignAttributeValue(attributeDef, oid));
            }

            // The story oid itself is assigned to the epic's Subs.
            asset.AssignAttributeValue(asset.AssetType.GetAttributeDefinition("Subs"), context);
            
            return true;
        }

        /// <summary>
        /// Here epic is the new asset. The request's Name, Description, Scope, Reference and Source
        /// are copied onto it, and the request oid is added to its Requests.
        /// </summary>
        private bool InitalizeFromRequest(Asset epic, Oid context, IServices services)
        {
            var properties = "Name,Description,Scope,Reference,Source".Split(',');

            var query = new Query2(context);
            Array.ForEach(properties, query.Select);

            var result = services.Retrieve(query);
            Asset request = result.Assets[0];

            foreach (var property in properties)
            {
                epic.InsersectingCopy(property, request);
            }

            epic.AddAttributeValues(epic.AssetType.GetAttributeDefinition("Requests"), new[] {context});

            return true;
        }
    }
}
