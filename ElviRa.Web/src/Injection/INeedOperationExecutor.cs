/*
 * Setter-only hook through which an IServicesOperationExecutor is supplied.
 */
namespace ElviRa.Web.Injection
{
    public interface INeedOperationExecutor
    {
        IServicesOperationExecutor OperationExecutor { set; }
    }
}
