using System;

namespace ElviRa.Setup.Install.Special
{
	/// <summary>
	/// One row of the old Note table as the converter reads it; the constructor takes the raw
	/// reader values, where DBNull stands for no value.
	/// </summary>
	class Note
	{
		public Note(object id, object auditBegin, object assetId, object authorId, object topicExpressionId, object inResponseToId)
		{
			ID = (int) id;
			AuditBegin = (int) auditBegin;
			AssetID = AsInt(assetId);
			AuthorID = AsInt(authorId);
			TopicExpressionID = (int) topicExpressionId;
			InResponseToID = AsInt(inResponseToId);
		}

		private static int? AsInt(object value)
		{
			return value == null || value is DBNull ? null : Convert.ToInt32(value);
		}

		public int ID { get; private set; }
		public int AuditBegin { get; private set; }
		public int? AssetID { get; private set; }
		public int? AuthorID { get; private set; }
		public int TopicExpressionID { get; private set; }
		public int? InResponseToID { get; private set; }

		/// <summary>Set from the reader's AuditEnd; read back as AuditEnd, null while current.</summary>
		public object RawAuditEnd { get; set; }
		public int? AuditEnd { get { return AsInt(RawAuditEnd); } }

		public string Name { get; set; }
		public string Content { get; set; }
		/// <summary>The category's name, or DBNull when the note has none.</summary>
		public object RawCategory { get; set; }
		public string AssetAssetType { get; set; }
		public DateTime AuthoredAt { get; set; }
		public bool ExpressionExists { get; set; }

		/// <summary>
		/// An expression has content only, so the note's category and title lead its content:
		/// "Category: Name" on the first line (either part left out when empty), then the content.
		/// </summary>
		public string GetCombinedContent()
		{
			string category = RawCategory as string;
			string heading = string.IsNullOrEmpty(category) ? Name : string.IsNullOrEmpty(Name) ? category : category + ": " + Name;
			return string.IsNullOrEmpty(heading) ? Content : heading + Environment.NewLine + Content;
		}
	}
}
