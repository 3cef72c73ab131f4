using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The menu whose root shows the logged-in member.
/// </summary>
[Entity]
public interface MemberMenu : Menu
{
}
