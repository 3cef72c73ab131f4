/*
 * Deletes an expression by saving the change from ExpressionOperationHelper.Remove, which marks it
 * Deleted and blanks its content.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class DeleteExpression : BaseOperationExecutor {
		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			var remove = ExpressionOperationHelper.Remove(oid, svc);
			return svc.Save(remove, changeComment);
		}
	}
}
