namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Settings for the My Room panels.
	/// </summary>
	public interface IMyRoomService {
		// Returns an object that contains the configuration list of myroom panels
		object GetMyRoomConfig();
		// Sets the active user panel by panel id, e.g., MyWork, MyPriorities, MyRequests, etc
		void SetActivePanel(string panelId);
	}
}
