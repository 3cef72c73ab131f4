using ElviRa.Model;

namespace ElviRa.Agile
{
    /// <summary>
    /// A list value for test status.
    /// </summary>
    public class TestStatus : ListTypeEntity
    {
    }
}
