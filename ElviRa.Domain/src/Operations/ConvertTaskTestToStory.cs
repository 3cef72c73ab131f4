/*
 * Converts a Workitem-based asset into a Story inside one transaction with a WorkitemMigrator. It
 * begins with the caller's args, moves actuals, copies attachments and links, and returns the
 * result of Finish. No children are moved.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class ConvertTaskTestToStory : BaseOperationExecutor {
		public override bool IsTransactional { get { return true; } }

		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			WorkitemMigrator migrator = new WorkitemMigrator(MetaModel, svc, oid, "Story", "Workitem");
			migrator.Begin("Began conversion to Story", args);
			migrator.MoveActuals("Moved to Story");
			migrator.CopyAttachments("Attachment copied to Story");
			migrator.CopyLinks("Link copied to Story");
			return migrator.Finish("Finished conversion to Story");
		}
	}
}
