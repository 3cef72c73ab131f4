/*
 * Converts a Workitem-based asset into a Defect inside one transaction with a WorkitemMigrator. It
 * begins with the caller's args, moves actuals, copies attachments and links, and returns the
 * result of Finish. Unlike the Story and Defect conversions, it moves no children.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class ConvertTaskTestToDefect : BaseOperationExecutor {
		public override bool IsTransactional { get { return true; } }

		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			WorkitemMigrator migrator = new WorkitemMigrator(MetaModel, svc, oid, "Defect", "Workitem");
			migrator.Begin("Began conversion to Defect", args);
			migrator.MoveActuals("Moved to Defect");
			migrator.CopyAttachments("Attachment copied to Defect");
			migrator.CopyLinks("Link copied to Defect");
			return migrator.Finish("Finished conversion to Defect");
		}
	}
}
