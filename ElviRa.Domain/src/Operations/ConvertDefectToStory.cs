/*
 * Converts a Defect into a Story inside one transaction by driving a WorkitemMigrator through a
 * fixed sequence. It begins with the caller's args, moves children and actuals, copies attachments
 * and links, then returns the result of Finish. Each step writes its own history message.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class ConvertDefectToStory : BaseOperationExecutor {
		public override bool IsTransactional { get { return true; } }

		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			WorkitemMigrator migrator = new WorkitemMigrator(MetaModel, svc, oid, "Story", "PrimaryWorkitem");
			migrator.Begin("Began conversion to Story", args);
			migrator.MoveChildren("Moved to Story");
			migrator.MoveActuals("Moved to Story");
			migrator.CopyAttachments("Attachment copied to Story");
			migrator.CopyLinks("Link copied to Story");
			return migrator.Finish("Finished conversion to Story");
		}
	}
}
