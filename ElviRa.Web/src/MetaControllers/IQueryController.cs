/*
 * Meta controller that produces an IQuery2.
 */
namespace ElviRa.Web.MetaControllers
{
    public interface IQueryController : IMetaController
    {
        IQuery2 GetQuery();
    }
}
