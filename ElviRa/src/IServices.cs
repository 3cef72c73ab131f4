/*
 * Combines saving, operation execution and data retrieval with the logged-in member and the
 * timebox state list. Operation arguments and the change comment default to null.
 */
using System.Collections;
using ElviRa.BlobStore;

namespace ElviRa
{
    public interface IServices : IAssetSaver, IServicesOperationExecutor, IRetrieveData
    {
        Oid LoggedIn { get; }
        TimeboxStateList TimeboxStateList { get; }
    }

    public interface IServicesOperationExecutor
    {
        object Execute(IOperation operationDefinition, Oid oid, IDictionary args = null, string changeComment = null);
    }
}
