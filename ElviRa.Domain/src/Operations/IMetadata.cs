namespace ElviRa.Domain.Operations
{
    /// <summary>
    /// Provides metadata based on a given alias.
    /// </summary>
    public interface IMetadata
    {
        IAttributeDefinition GetAttributeDefinitionFor(string key);
        /// <summary>
        /// Keys are aliases, not attribute tokens.
        /// </summary>
        IAssetType GetAssetTypeDefinitionFor(string key);
    }
}
