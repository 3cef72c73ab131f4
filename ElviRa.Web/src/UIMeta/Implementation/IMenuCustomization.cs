namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MenuCustomization, like IMenu and IMenuItem for theirs. MenuCustomization adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMenuCustomization {
	}
}
