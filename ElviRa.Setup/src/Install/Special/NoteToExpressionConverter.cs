/*
 * Migrates notes into conversations of expressions: first the current rows of dbo.Note_Now, then
 * the history rows of dbo.Note, then asset strings, conversion markers and participants. Each
 * table's notes are read into memory and split into topics (no InResponseToID) and replies. Topics
 * are written before replies, because a reply's insert copies BelongsToID from its topic's
 * dbo.Expression_Now row. History inserts read dbo.Expression_Now as well, so the current pass
 * must finish first. Notes already marked with ConversionLevel are not read again, and for an
 * expression that already exists only its content is replaced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ElviRa.Setup.Install.Special
{
	public class NoteToExpressionConverter : DataConverterBase
	{
		public NoteToExpressionConverter(object connection) : base(connection) {}

		/// <summary>
		/// The marker update must follow both passes, and participants are built from the
		/// Expression and ExpressionMentions rows those passes wrote.
		/// </summary>
		protected override void Convert()
		{
			ConvertNotes_Now();
			ConvertNotes();
			SaveAssetStringEntries();
			UpdateConversionMarkers();
			CreateConversationParticipants();
		}

        private void CreateConversationParticipants()
        {
            using (SqlCommand createConversationParticipants = CreateSqlCommand(create_conversation_participants))
            {
                createConversationParticipants.ExecuteNonQuery();
            }
        }

		private void UpdateConversionMarkers()
		{
			// Stamps every Note and Note_Now row with level 2, so the Conversion < @Level filter
			// skips them on a later run.
			using (SqlCommand updateMarker = CreateSqlCommand(update_conversion_marker))
			{
				updateMarker.Parameters.AddWithValue("Level", ConversionLevel);
                updateMarker.ExecuteNonQuery();
			}
		}

		private void SaveAssetStringEntries()
		{
			// Covers every dbo.Expression_Now row that lacks an 'Expression.Content' entry, not
			// only rows written in this run; StringID takes the Content key.
			using (SqlCommand saveAssetStrings = CreateSqlCommand(@"insert into dbo.AssetString (ID, Definition, StringID) select E.ID, 'Expression.Content', E.Content from dbo.Expression_Now E where not exists (select * from dbo.AssetString where ID=E.ID and Definition='Expression.Content')"))
			{
				var savedCount = saveAssetStrings.ExecuteNonQuery();
				if (0 < savedCount)
				{
					RaiseProgress("Updated {0} AssetString records for converted Notes", savedCount);
				}
			}
		}

		#region Notes regular table
		private void ConvertNotes()
		{
			// The list is materialized, so the two Where passes below filter in memory without
			// querying again. Convert runs lazily inside SaveExpressions, one note at a time.
			var notes = GetNotes();

			var topics = notes.Where(IsTopic);
			SaveExpressions(topics.Select(Convert), SaveExpressionRecord(insert_TopicExpression));

			var replies = notes.Where(e => !IsTopic(e));
			SaveExpressions(replies.Select(Convert), SaveExpressionRecord(insert_Expression));
		}

		private IList<Note> GetNotes()
		{
			IList<Note> notes = new List<Note>();
			using (SqlCommand retrieveNotes = CreateSqlCommand(retreive_notes_sql))
			{
				retrieveNotes.Parameters.AddWithValue("Level", ConversionLevel);

				using (SqlDataReader reader = retrieveNotes.ExecuteReader())
				{
					while (reader.Read())
					{
						// Category and AuditEnd are taken raw and may be DBNull; the string,
						// DateTime and bool casts throw if their column is DBNull.
						var note = new Note(reader["ID"], reader["AuditBegin"], reader["AssetID"], reader["AuthorID"], reader["TopicExpressionID"], reader["InResponseToID"])
						{
							RawAuditEnd = reader["AuditEnd"],
							Name = (string) reader["Name"],
							Content = (string) reader["Content"],
							RawCategory = reader["Category"],
							AssetAssetType = (string) reader["AssetAssetType"],
							AuthoredAt = (DateTime) reader["AuthoredAt"],
							ExpressionExists = (bool) reader["ExpressionExists"]
						};
						notes.Add(note);
					}
					reader.Close();
				}
			}
			return notes;
		}

		private void SaveExpressions(IEnumerable<Expression> expressions, Action<Expression, int> saveMethod)
		{
			var expressionsSaved = 0;
			foreach (var expression in expressions)
			{
				// Content is stored through dbo._SaveString for every expression, existing ones
				// included, and the returned key is what the row references.
				var contentID = SaveString(expression.Content);
				if (expression.Exists)
				{
					UpdateExpressionContent(expression, contentID);
				}
				else
				{
					saveMethod(expression, contentID);
				}
				// The count covers updates as well as inserts.
				expressionsSaved++;
			}
			if (0 < expressionsSaved)
			{
				RaiseProgress("Converted {0} Note records Expression", expressionsSaved);
			}
		}

		private void UpdateExpressionContent(Expression expression, int contentID)
		{
			using (SqlCommand update = CreateSqlCommand(update_Expression_content))
			{
				// History rows share one ID across versions, so AuditBegin picks out the version.
				update.Parameters.AddWithValue("ID", expression.ID);
				update.Parameters.AddWithValue("AuditBegin", expression.AuditBegin);
				update.Parameters.AddWithValue("Content", contentID);
				update.ExecuteNonQuery();
			}
		}

		private Action<Expression, int> SaveExpressionRecord(string sql)
		{
			// The delegate binds one insert statement, so topics and replies share this parameter
			// set; a missing AuditEnd is sent as NULL, and AssetState is always 64.
			return (expression, contentID) =>
			{
				using (SqlCommand insert = CreateSqlCommand(sql))
				{
					insert.Parameters.AddWithValue("ID", expression.ID);
					insert.Parameters.AddWithValue("AssetType", "Expression");
					insert.Parameters.AddWithValue("AuditBegin", expression.AuditBegin);
                    insert.Parameters.AddWithValue("AuditEnd", (object)expression.AuditEnd ?? DBNull.Value);
					insert.Parameters.AddWithValue("AuthoredAt", expression.AuthoredAt);
					insert.Parameters.AddWithValue("AuthorID", expression.AuthorID);
					insert.Parameters.AddWithValue("Content", contentID);
                    insert.Parameters.AddWithValue("TopicExpressionID", expression.TopicExpressionID);
					insert.Parameters.AddWithValue("InReplyToID", expression.InReplyToID.HasValue ? expression.InReplyToID.Value : DBNull.Value);
					insert.Parameters.AddWithValue("AssetState", 64);
					insert.ExecuteNonQuery();
				}
			};
		}

        #endregion

		#region Notes_Now history table
		private void ConvertNotes_Now()
		{
			var notes = GetNotes_Now();

			// A reply whose topic row is missing from dbo.Expression_Now gets nothing inserted by
			// its insert...select, and no error is raised.
			var topics = notes.Where(IsTopic);
			SaveExpressions_Now(topics.Select(Convert), SaveExpression_NowRecord(insert_TopicExpression_now));

			var replies = notes.Where(e => !IsTopic(e));
			SaveExpressions_Now(replies.Select(Convert), SaveExpression_NowRecord(insert_Expression_now));
		}

		private bool IsTopic(Note arg)
		{
			// A note is a topic exactly when it answers no other note.
			return !arg.InResponseToID.HasValue;
		}

		private IList<Note> GetNotes_Now()
		{
			IList<Note> notes = new List<Note>();
			using (SqlCommand retrieveNotes = CreateSqlCommand(retreive_notes_now_sql))
			{
				retrieveNotes.Parameters.AddWithValue("Level", ConversionLevel);

				using (SqlDataReader reader = retrieveNotes.ExecuteReader())
				{
					while (reader.Read())
					{
						// Current rows have no AuditEnd column, so RawAuditEnd is never set here.
						var note = new Note(reader["ID"], reader["AuditBegin"], reader["AssetID"], reader["AuthorID"], reader["TopicExpressionID"], reader["InResponseToID"])
						{
							Name = (string)reader["Name"],
							Content = (string)reader["Content"],
							RawCategory = reader["Category"],
							AssetAssetType = (string) reader["AssetAssetType"],
							AuthoredAt = (DateTime)reader["AuthoredAt"],
							ExpressionExists = (bool) reader["ExpressionExists"]
						};
						notes.Add(note);
					}
					reader.Close();
				}
			}
			return notes;
		}

		private Expression Convert(Note note)
		{
			// A failed conversion is reported with the note's ID and content and then rethrown,
			// which stops the whole run.
			try
			{
				return new Expression(note);
			}
			catch (Exception e)
			{
				RaiseError(e, "Could not convert note {0} with content:\n {1}", note.ID, note.Content);
				throw;
			}
		}

		private void SaveExpressions_Now(IEnumerable<Expression> expressions, Action<Expression, int> saveMethod)
		{
			var expressionsSaved = 0;
			foreach (var expression in expressions)
			{
				var contentID = SaveString(expression.Content);
				if (expression.Exists)
				{
					UpdateExpression_NowContent(expression, contentID);
				}
				else
				{
					saveMethod(expression, contentID);
					// Mentions are written only for newly inserted current expressions that have
					// an AssetID; the history pass writes none.
					if (expression.MentionedAsset.HasValue)
					{
						SaveMentions(expression);
					}
				}
				expressionsSaved++;
			}
			if (0 < expressionsSaved)
			{
				RaiseProgress("Converted {0} Note_Now records Expression_Now", expressionsSaved);
			}
		}

		private int SaveString(string text)
		{
			int value;
			// Runs the stored procedure with the text and reads back the int key it returns in the
			// output parameter.
			using (SqlCommand save = CreateSqlCommand("dbo._SaveString"))
			{
				save.CommandType = CommandType.StoredProcedure;
				save.Parameters.AddWithValue("text", text);
				save.Parameters.Add("key", SqlDbType.Int).Direction = ParameterDirection.Output;
				save.ExecuteNonQuery();
				value = (int)save.Parameters["key"].Value;
			}
			return value;
		}

		private void UpdateExpression_NowContent(Expression expression, int contentID)
		{
			using (SqlCommand update = CreateSqlCommand(update_Expression_now_content))
			{
				// Expression_Now holds one row per ID, so the ID alone selects it.
				update.Parameters.AddWithValue("ID", expression.ID);
				update.Parameters.AddWithValue("Content", contentID);
				update.ExecuteNonQuery();
			}
		}

		private Action<Expression, int> SaveExpression_NowRecord(string sql)
		{
			// Matches SaveExpressionRecord except for AuditEnd, which current rows do not carry.
			return (expression, contentID) =>
			{
				using (SqlCommand insert = CreateSqlCommand(sql))
				{
					insert.Parameters.AddWithValue("ID", expression.ID);
					insert.Parameters.AddWithValue("AssetType", "Expression");
					insert.Parameters.AddWithValue("AuditBegin", expression.AuditBegin);
					insert.Parameters.AddWithValue("AuthoredAt", expression.AuthoredAt);
					insert.Parameters.AddWithValue("AuthorID", expression.AuthorID);
					insert.Parameters.AddWithValue("Content", contentID);
                    insert.Parameters.AddWithValue("TopicExpressionID", expression.TopicExpressionID);
					insert.Parameters.AddWithValue("InReplyToID", expression.InReplyToID.HasValue ? expression.InReplyToID.Value : DBNull.Value);
					insert.Parameters.AddWithValue("AssetState", 64);
					insert.ExecuteNonQuery();
				}
			};
		}

		private void SaveMentions(Expression expression)
		{
			// The mention opens at the expression's AuditBegin and has no AuditEnd.
			using (SqlCommand insert = CreateSqlCommand(insert_ExpressionMentions))
			{
				insert.Parameters.AddWithValue("ExpressionID", expression.ID);
				insert.Parameters.AddWithValue("AssetID", expression.MentionedAsset);
				insert.Parameters.AddWithValue("AuditBegin", expression.AuditBegin);
				insert.Parameters.AddWithValue("AuditEnd", DBNull.Value);
				insert.ExecuteNonQuery();
			}
		}
		#endregion

		#region Constants / SQL

		/// <summary>
		/// Each note is joined to the open hierarchy row with the greatest Distance for it, so its
		/// TopicExpressionID is its farthest ancestor; a note with no such row is dropped by the
		/// inner join. Notes in AssetState 255 and those already at the conversion level are left
		/// out, and ExpressionExists flags an Expression_Now row with the same ID.
		/// </summary>
		const string retreive_notes_now_sql = @"
	select N.ID, N.AuditBegin, 
		Name.Value Name, Content.Value Content,  
		CategoryName.Value Category,
		N.InResponseToID, N.AssetID,
		A.ChangedByID AuthorID, A.ChangeDateUTC AuthoredAt
		,H.TopicExpressionID TopicExpressionID
		,BA.AssetType AssetAssetType,
		cast(case when(E.ID is null) then 0 else 1 end as bit) ExpressionExists
	from dbo.Note_Now N
	join dbo.Audit A on A.ID=N.AuditBegin
	join (select NoteHierarchy.DescendantID, NoteHierarchy.AncestorID TopicExpressionID
		from dbo.NoteInResponseToHierarchy NoteHierarchy
		where (
			NoteHierarchy.AuditEnd is null
			and
			NoteHierarchy.Distance=(select MAX(Test.Distance)
				from dbo.NoteInResponseToHierarchy Test
				where Test.DescendantID=NoteHierarchy.DescendantID)
		)) H on H.DescendantID=N.ID
	join dbo.BaseAsset_Now BA on BA.ID=N.AssetID
	join dbo.String Name on Name.ID=N.Name
	join dbo.LongString Content on Content.ID=N.Content
	left join dbo.List_Now Category on Category.ID=N.CategoryID
	left join dbo.String CategoryName on CategoryName.ID=Category.Name
	left join dbo.Expression_Now E on E.ID=N.ID
	where N.AssetState < 255
	and N.Conversion < @Level";

		/// <summary>
		/// History rows are read only where the note's current row is not in state 255, and
		/// ExpressionExists matches dbo.Expression on both ID and AuditBegin.
		/// </summary>
		const string retreive_notes_sql = @"
	select N.ID, N.AuditBegin, N.AuditEnd, 
		Name.Value Name, Content.Value Content,  
		CategoryName.Value Category,
		N.InResponseToID, N.AssetID,
		A.ChangedByID AuthorID, A.ChangeDateUTC AuthoredAt
		,H.TopicExpressionID TopicExpressionID
		,BA.AssetType AssetAssetType,
		cast(case when(E.ID is null) then 0 else 1 end as bit) ExpressionExists
	from dbo.Note N
	join dbo.Audit A on A.ID=N.AuditBegin
	join (select NoteHierarchy.DescendantID, NoteHierarchy.AncestorID TopicExpressionID
		from dbo.NoteInResponseToHierarchy NoteHierarchy
		where (
			NoteHierarchy.AuditEnd is null
			and
			NoteHierarchy.Distance=(select MAX(Test.Distance)
				from dbo.NoteInResponseToHierarchy Test
				where Test.DescendantID=NoteHierarchy.DescendantID)
		)) H on H.DescendantID=N.ID
	join dbo.BaseAsset_Now BA on BA.ID=N.AssetID
	join dbo.String Name on Name.ID=N.Name
	join dbo.LongString Content on Content.ID=N.Content
	left join dbo.List_Now Category on Category.ID=N.CategoryID
	left join dbo.String CategoryName on CategoryName.ID=Category.Name
	left join dbo.Expression E on E.ID=N.ID and E.AuditBegin=N.AuditBegin
	join dbo.Note_Now Note_Now on (Note_Now.ID=N.ID and Note_Now.AssetState < 255)
	where N.Conversion < @Level";

		/// <summary>
		/// BelongsToID comes from the topic's current row, so when that topic is missing the
		/// insert...select adds no row.
		/// </summary>
		const string insert_Expression_now = @"
	insert into dbo.Expression_Now(ID, AssetType, AuditBegin, AuthoredAt, AuthorID, Content, BelongsToID, InReplyToID, AssetState)
	select @ID, @AssetType, @AuditBegin, @AuthoredAt, @AuthorID, @Content, en.BelongsToID, @InReplyToID, @AssetState
	from Expression_Now en where en.ID = @TopicExpressionID";

		/// <summary>
		/// Inserting into dbo.IDSource and reading scope_identity yields a fresh ID for the new
		/// conversation the topic belongs to. The conversation takes state 255 only when the
		/// expression's state is 255 and 64 otherwise.
		/// </summary>
		const string insert_TopicExpression_now = @"
	declare @convoID int;
	insert into dbo.IDSource default values;
	select @convoID = scope_identity();

	insert dbo.Conversation_Now(ID,AssetType,AuditBegin,AssetState)
	values (@convoID, 'Conversation', @AuditBegin,case @AssetState when 255 then 255 else 64 end);

	insert into dbo.Expression_Now(ID, AssetType, AuditBegin, AuthoredAt, AuthorID, Content, BelongsToID, InReplyToID, AssetState)
	values (@ID, @AssetType, @AuditBegin, @AuthoredAt, @AuthorID, @Content, @convoID, @InReplyToID, @AssetState)";

		const string insert_Expression = @"
	insert into dbo.Expression(ID, AssetType, AuditBegin, AuditEnd, AuthoredAt, AuthorID, Content, BelongsToID, InReplyToID, AssetState)
	select @ID, @AssetType, @AuditBegin, @AuditEnd, @AuthoredAt, @AuthorID, @Content, en.BelongsToID, @InReplyToID, @AssetState
	from dbo.Expression_Now en where en.ID = @TopicExpressionID";

		/// <summary>
		/// Reuses the conversation of the same expression's current row, so history and current
		/// versions share one conversation; a new ID is drawn only when there is none.
		/// </summary>
		const string insert_TopicExpression = @"
	declare @convoID int;
	select @convoID = BelongsToID from dbo.Expression_Now where ID = @ID;
	if @convoID is null
	begin
	insert into dbo.IDSource default values;
	select @convoID = scope_identity();
	end

	insert dbo.Conversation(ID,AssetType,AuditBegin,AuditEnd,AssetState)
	values (@convoID, 'Conversation', @AuditBegin, @AuditEnd,case @AssetState when 255 then 255 else 64 end);

	insert into dbo.Expression(ID, AssetType, AuditBegin, AuditEnd, AuthoredAt, AuthorID, Content, BelongsToID, InReplyToID, AssetState)
	values (@ID, @AssetType, @AuditBegin, @AuditEnd, @AuthoredAt, @AuthorID, @Content, @convoID, @InReplyToID, @AssetState);";

		const string update_Expression_now_content = @"
	update dbo.Expression_Now set Content = @Content
	where ID = @ID";

		const string update_Expression_content = @"
	update dbo.Expression set Content = @Content
	where ID = @ID and AuditBegin = @AuditBegin";

		const string insert_ExpressionMentions = @"
	insert into dbo.ExpressionMentions(ExpressionID, BaseAssetID, AuditBegin, AuditEnd)
	values(@ExpressionID, @AssetID, @AuditBegin, @AuditEnd)";

		const string update_conversion_marker = @"
	update dbo.Note_Now set Conversion = @Level;
	update dbo.Note set Conversion = @Level";

		/// <summary>
		/// Notes below this level are read, and the marker update raises them to it.
		/// </summary>
		private const int ConversionLevel = 2;

        /// <summary>
        /// Authors from dbo.Expression, and mentioned assets that are members, join the
        /// conversation from their earliest AuditBegin. Pairs already in ConversationParticipants
        /// and NULL members are skipped, so a rerun adds only new pairs.
        /// </summary>
        private const string create_conversation_participants = @"insert into dbo.ConversationParticipants (ConversationID, MemberID, AuditBegin)
	select UPDATES.ConversationID, UPDATES.MemberID, min(UPDATES.AuditBegin) from (

		-- Authors of topics and replies
		select BelongsToID as ConversationID, AuthorID as MemberID, AuditBegin as AuditBegin from dbo.Expression

		union

		-- Members that are mentioned
		select BelongsToID as ConversationID, BaseAssetID as MemberID, EM.AuditBegin as AuditBegin from dbo.ExpressionMentions EM
		join dbo.Member_Now M on BaseAssetID = M.ID
		join dbo.Expression_Now EN on ExpressionID = EN.ID

	) as UPDATES
	group By ConversationID, MemberID
	having not exists (select * from dbo.ConversationParticipants CP where UPDATES.ConversationID = CP.ConversationID and UPDATES.MemberID = CP.MemberID)
	and MemberID IS NOT NULL";

		#endregion
	}
}
