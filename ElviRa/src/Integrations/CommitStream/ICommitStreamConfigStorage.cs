/*
 * Stores commit-stream configuration: global, per team room by oid token, and asset detail. It
 * also gives an admin bootstrap path and saves global or team-room config.
 */
namespace ElviRa.Integrations.CommitStream
{
    public interface ICommitStreamConfigStorage
    {
        CommitStreamConfigDTO GetGlobalConfig();
        CommitStreamConfigDTO GetTeamRoomConfig(string teamRoomOidToken);
        CommitStreamAssetDetailConfigDTO GetAssetDetailConfig();
        string GetAdminBootstrapPath();
        void Save(CommitStreamConfigDTO config);
        void SaveTeamRoomConfig(CommitStreamConfigModeDTO config);
    }
}
