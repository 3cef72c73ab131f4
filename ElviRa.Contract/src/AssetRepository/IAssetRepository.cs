namespace ElviRa.AssetRepository
{
    /// <summary>
    /// Repository of V1 Assets.  Latest version.
    /// </summary>
    public interface IAssetRepository : IQuerySecurityRole
    {
        /// <summary>
        /// Create a new asset that has not yet been persisted.
        /// </summary>
        /// <param name="assetTypeName">AssetType name</param>
        /// <param name="attributes">Object representing creation parameters</param>
        /// <returns>IAssetBase object representing a newly (but not yet persisted) V1 Asset</returns>
        IAssetBase New(string assetTypeName, object attributes = null);

        /// <summary>
        /// Create a query with which to retrieve one or more assets.
        /// </summary>
        /// <param name="assetSource">Pass one or more AssetTypes or existing assets in any combination.  AssetTypes are interpreted as AssetTypes themselves, but existing assets contribute their own AssetTypes, as well as their OidTokens, which are used as Context for the query.</param>
        /// <returns>A query builder with which to construct and run the query</returns>
        IFluentQueryBuilder Query(object assetSource);

        /// <summary>
        /// Create a given asset.
        /// </summary>
        /// <param name="asset">The asset to create.  Created with the New() method.</param>
        /// <param name="changeComment">A comment on this change.</param>
        /// <returns>A new asset representing the persisted entity.</returns>

        IAssetBase Create(IAssetBase asset, string changeComment);

        /// <summary>
        /// Directly call the query backend
        /// </summary>
        /// <param name="query">A String representing a query to execute.</param>
        /// <returns>Results of running the query</returns>
        string QueryDirect(string query);

        /// <summary>
        /// Create an asset.
        /// </summary>
        /// <param name="assetTypeName">asset type of new asset</param>
        /// <param name="changeComment">A comment to attach to the new asset</param>
        /// <param name="attributes">An object containing optional creation parameters</param>
        /// <returns>The newly persisted asset.</returns>
        IAssetBase Create(string assetTypeName, string changeComment, object attributes = null);

        /// <summary>
        /// Execute a bulk command update.
        /// </summary>
        /// <param name="bulkCommands">A nested object of commands to execute.</param>
        /// <returns>A nested object of responses.</returns>
        object ProcessBulkCommand(object bulkCommands, string jobId = "");

        /// <summary>
        /// Takes the same bulk command shape as ProcessBulkCommand but takes no jobId.
        /// </summary>
        object ProcessBulkCommandForPreview(object bulkCommands);
    }
}
