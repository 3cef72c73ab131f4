/*
 * Queues one config write for the "Methodology" entry. An empty methodology is stored as SQL null.
 */
namespace ElviRa.Setup.Install
{
    public class SaveMethodology : SetSystemConfigTableValues
    {
        public SaveMethodology(string dbName, object cn, string methodology) : base("Methodology")
        {
            AddConfigEntry(dbName, cn, "Methodology", methodology);
        }
    }
}
