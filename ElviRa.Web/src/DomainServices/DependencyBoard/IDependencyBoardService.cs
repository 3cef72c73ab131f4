/*
 * Builds the dependency board and iteration planning board payloads, both returned untyped as
 * object.
 */
namespace ElviRa.Web.DomainServices.DependencyBoard {

    public interface IDependencyBoardService {
        object GetDependencyBoardData(bool isPanel, bool isPopout);
        object GetIterationPlanningBoardData();
    }
}
