/*
 * Iteration bucket actions; NotSet is -1, and the default value is None at 0, not NotSet.
 */
namespace ElviRa.Web.MetaControllers
{
    public enum IterationBucketAction
    {
        NotSet = -1,
        None = 0,
        RollForward = 1,
        CloseCurrent = 2,
    }
}
