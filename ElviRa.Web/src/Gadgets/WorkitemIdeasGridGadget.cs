/*
 * Shows a read-only relation grid of epics, each followed by the ideas its Ideas attribute
 * references. SelectNeededAttributes adds Ideas and registers two after-row handlers that share
 * _epicChanged. Once a row that is neither an idea nor the context is evaluated, that flag makes
 * the hiding handler clear the last cell of the rows it handles. PostFilter fetches all referenced
 * ideas in one query, places them under their epics, and lets the base class move the context row
 * to the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public class WorkitemIdeasGridGadget : HierarchicalAssetContextRelationGridGadget
    {
        /// <summary>
        /// Set to true once and never cleared in this class, so it stays set for the instance's
        /// lifetime.
        /// </summary>
        private bool _epicChanged;

        public WorkitemIdeasGridGadget(Util.ILocalizer localizer) : base(localizer)
        {

        }

        protected override void SelectNeededAttributes(IQuery2 query)
        {
            base.SelectNeededAttributes(query);

            query.Select("Ideas");

            // The evaluation handler is added before the hiding handler.
            AddAfterRowHandler(EvaluateEpicChange);
            AddAfterRowHandler(HideRemoveButtonForInheritedEpics);
        }

        private void EvaluateEpicChange(Asset asset, GridRow row)
        {
            if (_epicChanged)
            {
                return;
            }

            // Idea rows and the context row never set the flag.
            if(asset.AssetType.Is(IdeaAssetType))
            {
                return;
            }

            if (!IsContextOid(asset.Oid))
            {
                _epicChanged = true;
            }
        }

        private void HideRemoveButtonForInheritedEpics(Asset asset, GridRow row)
        {
            if (_epicChanged)
            {
                row.Cells.Last().ClearControls();
            }
        }

        private IAssetType IdeaAssetType => Helper.ToAssetType("Idea");

        private IAssetType EpicAssetType => Helper.ToAssetType("Epic");

        protected override bool Editable => false;

        protected override IEnumerable<Asset> PostFilter(IEnumerable<Asset> epics)
        {
            // An empty list is returned at once, so no idea query is sent with an empty filter.
            if (epics.Count() == 0)
            {
                return epics;
            }

            IEnumerable<Asset> ideas = RetrieveIdeas(epics);
            List<Asset> results = new  List<Asset>();

            foreach (var epic in epics)
            {
                results.Add(epic);
                foreach (var idea in ideas)
                {
                    // The Ideas values are long keys, so the idea's key is converted to Int64 to
                    // compare. An idea referenced by two epics is listed under both.
                    if (epic.GetAttributeValues("Ideas").Contains(Convert.ToInt64(idea.Oid.Key)))
                    {
                        results.Add(idea);
                    }
                }
            }
            // The base PostFilter then moves the context asset, if present, to the front.
            return base.PostFilter(results);
        }     

        protected override bool IsInherited(Asset asset)
        {
            // Only epic rows count as inherited, so only they get the inherited label and the
            // rootrow class from the base.
            return EpicAssetType.Is(asset.AssetType);
        }

        private IEnumerable<Asset> RetrieveIdeas(IEnumerable<Asset> epics)
        {
            Query2 query = new Query2(IdeaAssetType);

            foreach(ColumnTerm column in ColumnSelection)
            {
                // From each column's selection and needed attributes, only definitions whose asset
                // type is Idea or derives from it are kept.
                query.Selection.Add(column.Selection.Concat(column.GetNeededAttributes(Global.ControlManager)).Where(definition => IdeaAssetType.Is(definition.AssetType)));
            }

            IEnumerable<Oid> ideaOids = GetIdeaOids(epics);
            // The deduplicated Oids are bound to $Ideas, and the "ID=$Ideas" filter limits the
            // result to those ideas.
            query.FilterContext.Add("$Ideas", ideaOids);
            query.Filter2.FromToken("ID=$Ideas", IdeaAssetType);

            // A blank sort order gives the enum default, and a blank major sort falls back to the
            // Title column. The sort attribute is the first selection of that column for the Idea
            // type.
            Order order = Settings.SortOrder.IsBlank() ? default(Order) : (Order)Enum.Parse(typeof(Order), Settings.SortOrder);
            IAttributeDefinition attributeDefinition = IdeaAssetType.GetAttributeDefinition(Global.ColumnManager.GetColumn(Settings.MajorSort.IsBlank() ? "Title" : Settings.MajorSort)[IdeaAssetType].Selection[0].Name);
            query.OrderBy = new OrderBy(attributeDefinition, order);

            QueryResult result = Global.ServicesFrontEnd.Retrieve(query);
            return result.Assets;
        }

        private IEnumerable<Oid> GetIdeaOids(IEnumerable<Asset> epics)
        {
            List<long> keys = new List<long>();

            foreach (var epic in epics)
            {
                foreach (object key in epic.GetAttributeValues("Ideas"))
                {
                    // The unboxing cast requires every Ideas value to be a boxed long.
                    keys.Add((long)key);
                }
            }            

            // Duplicate keys are removed first. Each key is converted to Int32, so a key above
            // int.MaxValue throws OverflowException.
            return keys.Distinct().Select(id => new Oid(IdeaAssetType, Convert.ToInt32(id))).ToArray();
        }
    }
}
