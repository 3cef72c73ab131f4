/*
 * Holds timeline settings; the constructor fixes GraphDataSelection to "all".
 */
namespace ElviRa.Web.DomainServices.Timeline
{
    public class TimelineConfig
    {
        public TimelineConfig()
        {
            GraphDataSelection = "all";
        }

        public string GraphDataSelection { get; private set; }
    }
}
