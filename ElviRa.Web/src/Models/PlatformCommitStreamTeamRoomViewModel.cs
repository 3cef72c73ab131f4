/*
 * Derives team room stream state from the instance-level view model and a room config.
 */
using ElviRa.Integrations.CommitStreamNew;

namespace ElviRa.Web.Models
{
    /// <summary>
    /// Platform Commit Stream Team Room View Model
    /// </summary>
    public class PlatformCommitStreamTeamRoomViewModel : PlatformCommitStreamInstanceViewModel
    {
        public string GlobalStreamId { get; }
        public bool UseGlobalStream { get; }

        public PlatformCommitStreamTeamRoomViewModel(PlatformCommitStreamInstanceConfig instanceConfig,
            PlatformCommitStreamTeamRoomConfig config) : base(instanceConfig)
        {
            // Order matters here. The room counts as available only when the instance is enabled.
            // GlobalStreamId must copy StreamId before config.streamId overwrites it. For example,
            // an enabled instance with a disabled room config gives Available true and Enabled
            // false.
            Available = Enabled;
            GlobalStreamId = StreamId;
            Enabled = Available && config.enabled;
            UseGlobalStream = config.useGlobalStream;
            StreamId = config.streamId;
        }
    }
}
