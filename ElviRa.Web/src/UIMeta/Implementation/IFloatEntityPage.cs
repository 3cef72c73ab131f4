namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of FloatEntityPage, like IMenu and IMenuItem for theirs. FloatEntityPage adds no two-way
	/// relation of its own, so there is nothing to keep in step.
	/// </summary>
	interface IFloatEntityPage {
	}
}
