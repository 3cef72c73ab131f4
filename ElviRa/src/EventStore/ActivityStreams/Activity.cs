/*
 * Envelope pairing an activity's body with its headers, plus a constant format version.
 */
using Newtonsoft.Json;

namespace ElviRa.EventStore.ActivityStreams
{
	public class Activity
	{
		public const int Version = 1;
		public ActivityBody Body { get; set; }
		public ActivityHeaders Headers { get; set; }
	}
}
