/*
 * Signs the logged-in member up for a work item of any entity type that supports quick signup.
 * Within a unit of work whose comment defaults to "Quick Signup", it loads the item and the
 * logged-in member through one repository and calls QuickSignup with the whole model configuration
 * and that member, then returns the oid. The four subclasses add nothing; they only fix T to
 * Story, Defect, Task or Test.
 */
using ElviRa.Agile;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Operations
{
    public abstract class QuickSignup<T> : BaseOperationExecutor
        where T : Entity, ISupportsQuickSignup, new()
    {
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            
            using (IUnitOfWork uow = new UnitOfWork(svc, changeComment ?? "Quick Signup"))
            {
                var repository = new Repository(svc, MetaModel, uow);
                var workitem = repository.Find<T>(oid);
                var loggedInUser = repository.Find<ElviRa.Agile.Member>(svc.LoggedIn);
                var modelConfiguration = Locator.Resolve<ElviRa.Models.Configuration.IModelConfiguration>();
                workitem.QuickSignup(modelConfiguration, loggedInUser);
            }

            return oid;
        }
    }

    public class QuickSignupStory : QuickSignup<Story>
    {
    }

    public class QuickSignupDefect : QuickSignup<Defect>
    {
    }

    public class QuickSignupTask : QuickSignup<Task>
    {
    }

    public class QuickSignupTest : QuickSignup<Test>
    {
    }
}
