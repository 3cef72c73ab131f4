namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of ConversationsLastStreamLink, like IMenu and IMenuItem for theirs. ConversationsLastStreamLink adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IConversationsLastStreamLink {
	}
}
