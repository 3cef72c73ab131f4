/*
 * Saves and loads a reference-type config object of type T by key and board type.
 */
namespace ElviRa.Web.Gadgets.StoryBoard
{
    public interface IBoardConfigService
    {
        T GetConfigFor<T>(string key, string boardType) where T : class;
        void SaveConfig<T>(string key, string boardType, T config) where T : class;
    }
}
