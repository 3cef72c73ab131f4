/*
 * Removes the logged-in member from the asset's Participants by saving the change built by
 * ConversationOperationHelper.Leave.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class LeaveConversation : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			var leave = ConversationOperationHelper.Leave(oid, svc);
			return svc.Save(leave, changeComment);
		}
	}
}
