/*
 * Reads and saves the instance-wide commit-stream config, and per-team-room configs looked up by
 * id.
 */
namespace ElviRa.Integrations.CommitStreamNew
{
    public interface IPlatformCommitStreamConfigStorage
    {
        PlatformCommitStreamInstanceConfig GetGlobalConfig();
        void Save(PlatformCommitStreamInstanceConfig config);
        PlatformCommitStreamTeamRoomConfig GetTeamRoomConfig(string id);
        void SaveTeamRoomConfig(PlatformCommitStreamTeamRoomConfig config);
    }
}
