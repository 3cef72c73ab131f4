/*
 * When an attachment changes, this queues a history-tracked cascading update of the Topic that
 * owns it. The update sets the Topic's modify date, its modifier and its AuditBegin.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class AttachmentOnTopicUpdatesModifiedDateWhenAttachmentChanges : RuleBase, IAssignmentRule
  {
    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
    }

    /// <summary>
    /// Updates the modify date of the Topic that owns the changed Attachment.
    /// </summary>
    public void Process(IAssignmentRuleContext ctx)
    {
      var update = ctx.UpdateStatementWithHistoryTracking("Topic_Now");
      var a = update.UpdateTable.Join("Attachment_Now", "A");
      // This joins each Topic to the changed attachment through the attachment's AssetID. As a
      // result, only the owning Topic row is updated.
      a.OnFieldsEqual("AssetID", "ID");
      a.OnFieldEqual("ID", ctx.ID);
      var aa = update.UpdateTable.Join("Audit", "AA");
      aa.OnFieldEqual("ID", ctx.Audit);
      // The date comes from this change's Audit row, so the Topic and the attachment carry the
      // same timestamp.
      update.Update("ModifyDateUTC", aa["ChangeDateUTC"]);
      update.Update("ModifiedByID", ctx.ChangedBy);
      update.Update("AuditBegin", ctx.Audit);
      ctx.AddCascadingChange(update);
    }
  }
}
