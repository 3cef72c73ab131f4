/*
 * Maps an original gadget path string to the path that should be used.
 */
namespace ElviRa.Web.DomainServices {
	public interface IResolveEpicTreeGadgetPath {
		string GetPath(string originalGadgetPath);
	}
}
