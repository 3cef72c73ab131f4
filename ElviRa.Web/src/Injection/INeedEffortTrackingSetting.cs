/*
 * Setter-only hook through which the effort tracking flag is supplied.
 */
namespace ElviRa.Web.Injection {
    public interface INeedEffortTrackingSetting {
        bool EffortTrackingSetting { set; }
    }
}
