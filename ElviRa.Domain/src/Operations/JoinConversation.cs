/*
 * Adds the logged-in member to the asset's Participants by saving the change built by
 * ConversationOperationHelper.Join.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class JoinConversation : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			var join = ConversationOperationHelper.Join(oid, svc);
			return svc.Save(join, changeComment);
		}
	}
}
