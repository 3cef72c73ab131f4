/*
 * Maps a Workitem asset to its name plus Timebox and Team, the only attributes here marked
 * writeable.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
namespace ElviRa.Web.Models.IterationScheduling;

[AssetType("Workitem")]
public class IterationSchedulingWorkitem : DTO
{
    [AttributeDefinition("Timebox", IsWriteable = true)]
    public string Timebox { get; set; }

    [AttributeDefinition("Name")]
    public string Name { get; set; }

    [AttributeDefinition("Team", IsWriteable = true)]
    public string Team { get; set; }
}
