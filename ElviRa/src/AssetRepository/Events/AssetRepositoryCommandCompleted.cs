/*
 * Carries one list item's progress and a connection id; only this assembly can set them.
 */
using ElviRa.AssetRepository.Helpers;

namespace ElviRa.AssetRepository.Events
{
    public class AssetRepositoryCommandCompleted
    {
        public ListProcessingItemProgress ItemProgress { get; internal set; }
        
        public string ConnectionId { get; internal set; }
    }
}
