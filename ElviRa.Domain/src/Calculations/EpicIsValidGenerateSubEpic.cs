using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Domain.Rules;

namespace ElviRa.Domain.Calculations
{
    /// <summary>
    /// to handle the justification of determining if the epic can have a sub epic generated from it
    /// </summary>
    public class EpicIsValidGenerateSubEpic : EpicIsValidGenerateSubStory
    {
    }
}
