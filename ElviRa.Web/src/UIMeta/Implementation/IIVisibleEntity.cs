namespace ElviRa.Web.UIMeta.Implementation {
	/// <summary>
	/// The inner side of IVisibleEntity, like IMenu and IMenuItem for their entities.
	/// IVisibleEntity has no two-way relation, so there is nothing to keep in step.
	/// </summary>
	interface IIVisibleEntity {
	}
}
