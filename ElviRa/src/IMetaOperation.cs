/*
 * An operation backed by an executor implementation, with a callback taking the oid, arguments and
 * result of an execution.
 */
namespace ElviRa
{
    public interface IMetaOperation : IOperation
    {
        ElviRa.Meta.IOperationExecutor Implementation { get; }
        void OnExecuted(Oid oid, System.Collections.IDictionary args, object result);
    }
}
