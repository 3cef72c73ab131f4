/*
 * Lets an entity change its status to a value of type T.
 */
namespace ElviRa.Agile
{
    public interface IHasStatus<T>
    {
        void ChangeStatusTo(T status);
    }
}
