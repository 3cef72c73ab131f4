/*
 * A value that pairs a board configuration key with its board type.
 */
namespace ElviRa.Web.Gadgets.StoryBoard {
	public struct BoardConfigHashKey {
		public BoardConfigHashKey(string key, string boardType) : this() {
			Key = key;
			BoardType = boardType;
		}

		public string Key { get; set; }
		public string BoardType { get; set; }
	}
}
