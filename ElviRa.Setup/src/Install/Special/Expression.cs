/*
 * Copies one note's fields into the expression shape the converter writes. A note with no author
 * is credited to a fixed fallback ID, and Exists decides whether the converter inserts the row or
 * only replaces its content.
 */
using System;

namespace ElviRa.Setup.Install.Special
{
	class Expression
	{
		public Expression(Note note)
		{
			ID = note.ID;
			AuditBegin = note.AuditBegin;
			TopicExpressionID = note.TopicExpressionID;
			InReplyToID = note.InResponseToID;
			if (note.AuthorID != null)
			{
				AuthorID = (int) note.AuthorID;
			}
			else
			{
				const int SystemUserID = 20;
				AuthorID = SystemUserID;
			}
			if (note.AuditEnd != null)
			{
				AuditEnd = note.AuditEnd;
			}
			AuthoredAt = note.AuthoredAt;
			Content = note.GetCombinedContent();
            MentionedAsset = note.AssetID;
            Exists = note.ExpressionExists;
		}

		public int ID { get; set; }
        public int? MentionedAsset { get; set; }
        public int AuthorID { get; set; }
		public int AuditBegin { get; set; }
		public int? AuditEnd { get; set; }
		public int TopicExpressionID { get; set; }
        /// <summary>
        /// Not set by the constructor; the insert statements take the conversation from the
        /// database instead.
        /// </summary>
        public int BelongsToID { get; set; }
		public int? InReplyToID { get; set; }
		public string Content { get; set; }
		public DateTime AuthoredAt { get; set; }
        public bool Exists { get; private set; }
	}
}
