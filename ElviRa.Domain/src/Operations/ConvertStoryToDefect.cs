/*
 * Converts a Story into a Defect inside one transaction by driving a WorkitemMigrator through a
 * fixed sequence. It begins with the caller's args, moves children and actuals, copies attachments
 * and links, then returns the result of Finish. Each step writes its own history message.
 */
using System.Collections;
using ElviRa.Meta;

namespace ElviRa.Domain.Operations {
	public class ConvertStoryToDefect : BaseOperationExecutor {
		public override bool IsTransactional { get { return true; } }

		public override object Execute(Oid oid, IDictionary args, IServices svc, string changeComment) {
			WorkitemMigrator migrator = new WorkitemMigrator(MetaModel, svc, oid, "Defect", "PrimaryWorkitem");
			migrator.Begin("Began conversion to Defect", args);
			migrator.MoveChildren("Moved to Defect");
			migrator.MoveActuals("Moved to Defect");
			migrator.CopyAttachments("Attachment copied to Defect");
			migrator.CopyLinks("Link copied to Defect");
			return migrator.Finish("Finished conversion to Defect");
		}
	}
}
