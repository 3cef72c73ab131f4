/*
 * Internal hook attaching an entity to a unit of work.
 */
namespace ElviRa.Model
{
    internal interface IWorkable
    {
        void InitializeWith(IUnitOfWork unitOfWork);
    }
}
