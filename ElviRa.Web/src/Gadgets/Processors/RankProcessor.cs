/*
 * Applies a drag-and-drop or move-to-top ranking. For each source token in the Rank parameter's
 * Source list, it loads the source and target assets' Order values in one query, sets the source's
 * Order just before or after the target's, saves it and logs the event. After the loop, the
 * data-changed flag is set.
 */
using System.Collections;
using ElviRa.Meta;
using ElviRa.Web.EventTracing;

namespace ElviRa.Web.Gadgets.Processors
{
	public class RankProcessor : GadgetParameterConsumerProcessor
	{
		private readonly IMetaModel _metaModel;
		private readonly IServices _services;
		private readonly RankEventSource _log;

		public RankProcessor(IMetaModel metaModel, IServices services, RankEventSource insights)
		{
			_metaModel = metaModel;
			_services = services;
			_log = insights;
		}
		
		public override string PropertyName { get { return "Rank"; } }

		protected override void InternalProcess(GadgetParameters parms, object obj)
		{
			var drop = (IDictionary)obj;
			var gesture = (string)drop["gesture"];
			var stack = drop["Source"] as ArrayList;
			foreach (object source in stack)
			{
				Oid sourceOid = Oid.FromToken(source.ToString(), _metaModel);
				Oid targetOid = Oid.FromToken((string)drop["Target"], _metaModel);

				IAttributeDefinition order = sourceOid.AssetType.GetAttributeDefinition("Order");
				order = order.Base ?? order;

				// Skipped unless both the source and target types derive from the asset type that
				// owns the base Order definition.
				if (sourceOid.AssetType.Is(order.AssetType) && targetOid.AssetType.Is(order.AssetType))
				{
				    var query = new Query2(sourceOid.AssetType.Root);
				    query.Selection.Add(order);
				    query.Filter2.AddOperatorTerm(OpType.Equal, true, sourceOid.AssetType.Root.IDAttribute, new[] { sourceOid, targetOid });
                    
                    QueryResult result = _services.Retrieve(query);
					Asset sourceAsset = result.Assets[sourceOid];
					Asset targetAsset = result.Assets[targetOid];

					var how = (string)drop["Action"];
					var targetRank = new Rank(targetAsset.GetAttributeValue(order));
					// Any Action other than Before places the source after the target.
					Rank rank = how == "Before" ? targetRank.Before : targetRank.After;
					sourceAsset.SetAttributeValue(order, rank);
					var description = gesture == "movecardtotop" ? "move-card-to-top ranking" : "drag-n-drop ranking";
					_services.Save(sourceAsset, description);
					// Overwritten on every save, so only the last ranked source remains.
					parms["colorBloom"] = new[] { sourceAsset.Oid.Token };
					_log.RankedByDragAndDropEvent(gesture, sourceOid, targetOid);
				}
			}
			ChangeMarker.MarkDataChanged(parms);
		}
	}
}
