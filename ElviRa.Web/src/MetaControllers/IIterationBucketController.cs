/*
 * Iteration bucket controller: whether a next iteration exists, action, next-iteration and create
 * info, a bubble list token, a right title and a schedule context.
 */
namespace ElviRa.Web.MetaControllers
{
    public interface IIterationBucketController : IMetaController
    {
        bool NextIterationExists { get; }
        ActionInfo ActionInfo { get; }
        NextIterationInfo NextIterationInfo { get; }
        CreateInfo CreateInfo { get; }
        string BubbleListToken { get; }
        string RightTitle { get;  }
        string ScheduleContext { get; } 
    }
}
