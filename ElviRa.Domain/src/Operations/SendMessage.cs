using ElviRa.Meta;
using ElviRa.ServiceLocator;

namespace ElviRa.Domain.Operations
{
    public class SendMessage : BaseOperationExecutor
    {
        /// <summary>
        /// Returns the oid it was given, whether or not e-mail is sent.
        /// </summary>
        public override object Execute(Oid oid, System.Collections.IDictionary args, IServices svc, string changeComment) {
            var notificationService = Locator.Resolve<INotificationService>();
            notificationService.SendMessageRegarding(oid, svc);
            return oid;
        }
    }
}
