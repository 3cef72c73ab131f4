using ElviRa.Model;

namespace ElviRa.Agile
{
    /// <summary>
    /// A list value for task status.
    /// </summary>
    public class TaskStatus : ListTypeEntity
    {
    }
}
