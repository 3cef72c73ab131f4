/*
 * A factory whose BuildIt method returns a SystemProfileStore.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Config.Profile;

public interface ISystemProfileStoreFactory
{
    SystemProfileStore BuildIt();
}
