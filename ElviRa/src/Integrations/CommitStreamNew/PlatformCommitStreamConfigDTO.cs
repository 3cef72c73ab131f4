/*
 * Holds the CommitStream settings stored as documents, one instance-wide form and one team room
 * form. Both start disabled, and the team room form adds a stream id and a global-stream flag.
 */
using Newtonsoft.Json;

namespace ElviRa.Integrations.CommitStreamNew
{
	public abstract class PlatformCommitStreamConfigBase
	{
		public bool enabled { get; set; }

		protected PlatformCommitStreamConfigBase()
		{
			enabled = false;
		}
	}

	public class PlatformCommitStreamInstanceConfig : PlatformCommitStreamConfigBase { }

	public class PlatformCommitStreamTeamRoomConfig : PlatformCommitStreamConfigBase
	{
		public bool useGlobalStream { get; set; }
		public string streamId { get; set; }
	}
}
