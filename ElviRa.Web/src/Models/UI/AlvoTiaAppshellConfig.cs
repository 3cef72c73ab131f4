/*
 * Settings object for the application shell, serialized with Newtonsoft.Json so that each property
 * maps to a fixed camel-case JSON key. It bundles URL lookups, the concept, navigation and room
 * configuration, the project bar, the member and message menus, notification settings, an access
 * token and a banner message into one payload.
 */
namespace ElviRa.Web.Models.UI
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class AlvoTiaAppshellConfig
	{
		[JsonProperty("urls")]
		public Dictionary<string, string> Urls { get; set; }

		[JsonProperty("concept")]
		public string Concept { get; set; }

		[JsonProperty("navConfig")]
		public Dictionary<string, object> NavConfig { get; set; }

		[JsonProperty("projectBar")]
		public ProjectBarViewModel ProjectBar { get; set; }

		[JsonProperty("memberMenu")]
		public AvatarMenuOption MemberMenu { get; set; }

		[JsonProperty("messagesMenu")]
		public IEnumerable<MenuOption> MessagesMenu { get; set; }
		
		[JsonProperty("roomConfig")]
		public RoomConfigViewModel RoomConfig { get; set; }

		[JsonProperty("notification")]
		public NotificationsIconViewModel NotificationSettings { get; set; }

		[JsonProperty("accessToken")]
		public string AccessToken { get; set; }

		[JsonProperty("bannerMessage")]
		public BannerMessageDto BannerMessage { get; set; }
	}
}
