namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of MultiValueRepeater, like IMenu and IMenuItem for theirs. MultiValueRepeater adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IMultiValueRepeater {
	}
}
