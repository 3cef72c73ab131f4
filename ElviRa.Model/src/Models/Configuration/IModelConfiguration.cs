/*
 * Model configuration exposing the quick action settings used by Story and Task.
 */
namespace ElviRa.Models.Configuration
{
    public interface IModelConfiguration
    {
        QuickActions QuickActions { get; }
    }
}
