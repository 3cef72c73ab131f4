/*
 * Carries one list item's progress and a job id; only this assembly can set them.
 */
using ElviRa.AssetRepository.Helpers;

namespace ElviRa.AssetRepository.Events
{
    public class AssetRepositoryJobCommandCompleted
    {
        public ListProcessingItemProgress ItemProgress { get; internal set; }

        public string JobId { get; internal set; }
    }
}
