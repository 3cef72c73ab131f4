using System.Collections.Generic;

namespace ElviRa.AssetRepository
{
    /// <summary>
    /// Fluent Query builder object.  Used to construct Queries.  Must call Retrieve() to effect the query.
    /// </summary>
    public interface IFluentQueryBuilder
    {
        /// <summary>
        /// Each call returns a builder so calls can be chained; nothing runs until Retrieve().
        /// </summary>
        IFluentQueryBuilder From(object assetSource);

        IFluentQueryBuilder Select(params object[] selections);

        IFluentQueryBuilder Filter(params string[] filterTokens);

        IFluentQueryBuilder Include(string attributeName, object value);

        /// <summary>
        /// start defaults to zero, so Page(size) returns the first page.
        /// </summary>
        IFluentQueryBuilder Page(int size, int start = 0);

        IFluentQueryBuilder Sort(string attributeName);

        IFluentQueryBuilder NeedTotal(bool needTotal);

        /// <summary>
        /// Runs the query built so far and returns the matching assets.
        /// </summary>
        IList<IAssetBase> Retrieve();
    }
}
