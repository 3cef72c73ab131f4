/*
 * A factory that returns the current user's UserProfile.
 */
namespace ElviRa.Web.Config.Profile;

public interface IUserProfileFactory
{
    UserProfile CurrentUserProfile();
}
