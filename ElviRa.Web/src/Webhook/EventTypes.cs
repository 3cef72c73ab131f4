/*
 * String names of the two webhook event types; All is built once from both, in the order
 * AssetCreated, AssetChanged.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Webhook
{
	public class EventTypes
	{
		public static string AssetCreated { get { return "AssetCreated"; } }
		public static string AssetChanged { get { return "AssetChanged"; } }

		public static List<string> All { get; private set; } = new List<string>() { AssetCreated, AssetChanged };
	}
}
