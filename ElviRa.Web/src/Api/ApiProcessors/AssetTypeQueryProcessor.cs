/*
 * Serves the read-only GET endpoints for asset lists, single assets, single attributes and their
 * historical versions. Each handler first calls base.Process to copy the dispatch context into the
 * base class. It then runs one of the query helpers inherited from BaseQueryProcessor and passes
 * the result straight to the matching IApiWriter method. The historical handlers derive from
 * BaseHistoricalQueryProcessor, which marks their queries as historical.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Api.ApiProcessors
{
	/// <summary>
	/// Handles GET /Asset requests.
	/// </summary>
	public class AssetTypeQueryProcessor : BaseQueryProcessor
	{
        public override void Process(IDispatchContext ctx, IApiWriter writer)
        {
            // Must run first, because the query helpers read the asset type, oid, attribute
            // definition and request that base.Process stores.
            base.Process(ctx, writer);
            QueryResult queryResult = DoAssetTypeQuery();
            writer.WriteAssetList(queryResult.Assets, queryResult.TotalAvailable, queryResult.Query.Paging.Size, queryResult.Query.Paging.Start);
        }
	}

	/// <summary>
	/// Handles GET /Asset/XXXX requests
	/// </summary>
	public class AssetQueryProcessor : BaseQueryProcessor
	{
	    public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);
			Asset asset = DoAssetQuery();
			writer.WriteAsset(asset);
		}
	}

	/// <summary>
	/// Handles GET /Asset/XXXX/attributename requests
	/// </summary>
	public class AttributeQueryProcessor : BaseQueryProcessor
	{
	    public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);
			Asset asset = DoAssetQuery();
			// When the context carries an attribute definition, DoAssetQuery selects only that
			// attribute, so the asset holds just this value.
			writer.WriteAttribute(asset.GetAttribute(ctx.AttributeDefinition));
		}
	}

	/// <summary>
	/// Handles GET /Asset?asof=TIME requests.			
	/// </summary>
	public class HistoricalAssetTypeQueryProcessor : BaseHistoricalQueryProcessor
	{
	    public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);
			QueryResult result = DoAssetTypeQuery();
			writer.WriteHistoricalAssetList(result.Assets, result.TotalAvailable, result.Query.Paging.Size, result.Query.Paging.Start);
		}
	}

	/// <summary>
	/// Handle GET /Asset/XXXX?asof=TIME requests.
	/// </summary>
	public class HistoricalAssetQueryProcessor : BaseHistoricalQueryProcessor
	{
	    public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);

			// Unlike DoAssetQuery, this keeps the whole result with its paging figures rather than
			// a single asset, and it throws NotFound when no rows come back.
			var queryResult = DoHistoricalAssetQuery();
			writer.WriteHistoricalAsset(queryResult.Assets, queryResult.TotalAvailable, queryResult.Query.Paging.Size, queryResult.Query.Paging.Start);
		}
	}

	public class HistoricalAttributeQueryProcessor : BaseHistoricalQueryProcessor
	{
	    public override void Process(IDispatchContext ctx, IApiWriter writer)
		{
			base.Process(ctx, writer);

			var queryResult = DoHistoricalAssetQuery();
			// The writer pulls the attribute named by the context out of each historical row.
			writer.WriteHistoricalAttribute(queryResult.Assets, ctx.AttributeDefinition, queryResult.TotalAvailable, queryResult.Query.Paging.Size, queryResult.Query.Paging.Start);
		}
	}
}
