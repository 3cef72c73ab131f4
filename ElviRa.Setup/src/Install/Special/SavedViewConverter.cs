/*
 * Turns the per-member saved-view settings stored in the Config table under type SavedViewsService
 * into saved-view assets. Convert first reads every matching row into memory, then runs one insert
 * batch per view through CreateSavedView. Each row's Value is a JSON object: its keys become view
 * names, and its values become the published payloads, targeted at the row's Instance path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Newtonsoft.Json;
using ElviRa.Utility.Extensions;

namespace ElviRa.Setup.Install.Special
{
	public class SavedViewConverter : DataConverterBase {
		/// <summary>
		/// Instance holds the path the view applies to, and Value is parsed as a JSON object in
		/// Convert.
		/// </summary>
		private const string retrieve_savedview_config_sql = @"
			select [Instance], [MemberID], [Value]
			from [dbo].[Config]
			where Type = 'SavedViewsService'";
		
		private const string create_savedview_sql = @"
			declare
				@nameID int,
				@targetID int,
				@auditID int,
				@changeReasonID int,
				@utcnow datetime,
				@payloadID uniqueidentifier

			select @utcnow=GETUTCDATE(), @payloadID=NEWID()

			exec [dbo].[_SaveString] N'Setup - Saved View Converter', @changeReasonID output
			exec [dbo].[_SaveString] @name, @nameID out
			exec [dbo].[_SaveString] @target, @targetID out

			insert into dbo.IDSource default values
			select @viewID=scope_identity()

			insert into dbo.AssetString (ID, Definition, StringID)
			values (@viewID, 'Label.Name', @nameID)

			insert into dbo.Audit(ChangeDateUTC, ChangedByID, ChangeReason)
			values(@utcnow, @memberID, @changeReasonID)

			select @auditID = scope_identity()

			exec dbo._SaveAssetAudit @viewID, 'SavedView', @auditID

			insert into [dbo].[Label_Now](ID, AssetType, AuditBegin, Name, AssetState)
			values(@viewID, 'SavedView', @auditID, @nameID, 64)

			insert into [dbo].[Label](ID, AssetType, AuditBegin, Name, AssetState)
			values(@viewID, 'SavedView', @auditID, @nameID, 64)

			insert into [dbo].[SavedView_Now](ID, AssetType, AuditBegin, Payload, OwnerID, Target, IsFavorite)
			values(@viewID, 'SavedView', @auditID, @payloadID, @memberID, @targetID, @isFavorite)

			insert into [dbo].[SavedView](ID, AssetType, AuditBegin, Payload, OwnerID, Target, IsFavorite)
			values(@viewID, 'SavedView', @auditID, @payloadID, @memberID, @targetID, @isFavorite)

			insert into [dbo].[PublishedPayload](ID, AuditID, Type, Value, PublishDate)
			values(@payloadID, @auditID, 'SavedView', @value, @utcnow)
";

		public SavedViewConverter(object connection) : base(connection) {
		}

		protected override void Convert() {
			foreach(var row in RetrieveConfigRows()) {
				// For example, {"Open":{...},"Closed":{...}} yields two views named Open and
				// Closed, each with its own sub-object re-serialized as the payload.
				var values = JsonConvert.DeserializeObject<Dictionary<string, object>>(row.Value);
				foreach(var value in values.Keys) {
					var deserializedContent = JsonConvert.SerializeObject(values[value]);
					var createdViewId = CreateSavedView(row.MemberID, value, row.GadgetPath.WithLeading('/'), deserializedContent);
					RaiseProgress("Saved: {0}", createdViewId);
				}
			}
		}

		/// <summary>
		/// The direct casts require non-null values in all three columns, since a DBNull would
		/// throw an InvalidCastException.
		/// </summary>
		private IEnumerable<SavedView> RetrieveConfigRows() {
			var results = new List<SavedView>();

			using(var command = CreateSqlCommand(retrieve_savedview_config_sql))
			using(var reader = command.ExecuteReader()) {
				while(reader.Read()) {
					results.Add(new SavedView {
						GadgetPath = (string) reader["Instance"],
						MemberID = (int) reader["MemberID"],
						Value = (string) reader["Value"]
					});
				}
				reader.Close();
			}

			return results;
		}

		private string CreateSavedView(int memberId, string name, string target, string value) {
			// Every converted view is created as not a favorite.
			var isFavorite = 0;

			using(var command = CreateSqlCommand(create_savedview_sql)) {
				command.Parameters.AddWithValue("memberID", memberId);
				command.Parameters.AddWithValue("name", name);
				command.Parameters.AddWithValue("target", target);
				command.Parameters.AddWithValue("value", value);
				command.Parameters.AddWithValue("isFavorite", isFavorite);

				// Receives the scope_identity value assigned inside the batch; it is read only
				// after ExecuteNonQuery has run.
				var viewIdParameter =
					new SqlParameter("viewID", SqlDbType.BigInt) { Direction = ParameterDirection.Output };

				command.Parameters.Add(viewIdParameter);

				command.ExecuteNonQuery();

				// The result looks like "SavedView:1234" and is used only in progress messages.
				return string.Format("SavedView:{0}", viewIdParameter.Value);
			}
		}

		private struct SavedView {
			public string GadgetPath;
			public int MemberID;
			public string Value;
		}
	}
}
