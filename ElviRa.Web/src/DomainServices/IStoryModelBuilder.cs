/*
 * Extends the model builder with checks on epic morphing and a delivery model.
 */
namespace ElviRa.Web.DomainServices {
	public interface IStoryModelBuilder : IModelBuilder {
		bool WasAnEpic(string oidToken);
		string MorphedToEpic(string oidToken);
		object Delivery(string oidToken);
	}
}
