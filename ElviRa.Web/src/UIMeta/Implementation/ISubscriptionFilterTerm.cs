namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of SubscriptionFilterTerm, like IMenu and IMenuItem for theirs. SubscriptionFilterTerm adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface ISubscriptionFilterTerm {
	}
}
