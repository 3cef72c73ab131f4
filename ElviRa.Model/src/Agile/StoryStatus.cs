using ElviRa.Model;

namespace ElviRa.Agile
{
    /// <summary>
    /// A list value for story status.
    /// </summary>
    public class StoryStatus : ListTypeEntity
    {
    }
}
