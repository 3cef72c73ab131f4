/*
 * Turns a ControlInfo into plain text.
 */
namespace ElviRa.Web.ControlManager;

public interface IRawTextBuilder
{
    string GetText(ControlInfo info);
}
