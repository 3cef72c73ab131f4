/*
 * Quick-closes a test inside a unit of work. It loads the test through a repository, reads the
 * QuickCloseTest settings from the located model configuration, and calls QuickClose with them.
 * The change comment defaults to "Quick Close", and the oid is returned.
 */
using ElviRa.Agile;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Operations
{
    public class QuickCloseTest : BaseOperationExecutor
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            
            using (IUnitOfWork uow = new UnitOfWork(svc, changeComment ?? "Quick Close"))
            {
                var repository = new Repository(svc, MetaModel, uow);
                var test = repository.Find<Test>(oid);
                var quickCloseConfiguration = Locator.Resolve<ElviRa.Models.Configuration.IModelConfiguration>().QuickActions.QuickCloseTest;
                test.QuickClose(quickCloseConfiguration);
            }

            return oid;
        }
    }
}
