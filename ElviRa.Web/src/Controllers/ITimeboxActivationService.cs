/*
 * Activates or inactivates a timebox given by its oid token.
 */
namespace ElviRa.Web.Controllers;

public interface ITimeboxActivationService
{
    void Inactivate(string oidToken);
    void Activate(string oidToken);
}
