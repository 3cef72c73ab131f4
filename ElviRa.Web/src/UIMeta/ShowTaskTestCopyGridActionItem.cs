using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The action that shows the grid for copying tasks and tests.
/// </summary>
[Entity]
public interface ShowTaskTestCopyGridActionItem : ActionItem, IVisibleEntity
{
}
