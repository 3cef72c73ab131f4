/*
 * What to do with an allocation; Unknown has value 0 and so is the default.
 */
namespace ElviRa.Web.Models.Budget
{
    public enum AllocationAction
    {
        Unknown,
        None,
        Save,
        Delete,
        Create
    }
}
