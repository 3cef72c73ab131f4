/*
 * Fills in the missing ScopeID of SavedView history rows from the project field in their published
 * JSON payload, then copies those scopes into SavedView_Now. Convert first reads every unscoped
 * SavedView row that is joined to a non-empty payload. For each payload whose project value starts
 * with Scope, it updates the exact row matched by ID and AuditBegin. After all rows are handled,
 * one statement pushes the scope of each current history row, the one with no AuditEnd, into the
 * matching SavedView_Now row that still lacks a scope. Progress messages are raised after the
 * read, after each update and after the sync.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json;

namespace ElviRa.Setup.Install.Special
{
    public class SavedViewScopeConverter : DataConverterBase
    {
        /// <summary>
        /// One history row: its key pair of ID and AuditBegin, plus the payload JSON text.
        /// </summary>
        private struct SavedView {
            public string Payload { get; set; }
            public int ID { get; set; }
            public int AuditBegin { get; set; }
        }

        private const string retrieve_savedviews_with_payload = @"
			select s.ID, p.[Value], s.AuditBegin
				from [dbo].SavedView s
				join [dbo].PublishedPayload p on s.Payload = p.ID
				where s.ScopeID is null
				and p.Value != ''
";

        /// <summary>
        /// The AuditBegin and ScopeID-is-null conditions limit the write to the one unscoped
        /// version that was read.
        /// </summary>
        private const string insert_scopeid_sql = @"
			update [dbo].[SavedView]
				set ScopeID = @ScopeID
				where ID=@viewID 
				and AuditBegin = @auditBegin
				and ScopeID is null
";

        /// <summary>
        /// The h.AuditEnd is null condition picks the current version of each view from the history
        /// table.
        /// </summary>
        private const string sync_now_with_history_sql = @"
			update [dbo].[SavedView_Now]
				set ScopeID = h.ScopeID
				from dbo.SavedView h
				where dbo.SavedView_Now.ID=h.ID 
				and h.AuditEnd is null
				and dbo.SavedView_Now.ScopeID is null
";

        public SavedViewScopeConverter(object connection) : base(connection)
        {
        }

        protected override void Convert()
        {
            foreach(SavedView view in RetrieveSavedViewPayload())
            {
                Dictionary<string, object> deserialized = JsonConvert.DeserializeObject<Dictionary<string, object>>(view.Payload);
                if (deserialized.ContainsKey("project") && deserialized["project"] != null)
                {
                    // For example, a project of "Scope:42" splits into Scope and 42, giving scope
                    // ID 42; any other first segment leaves the row unscoped.
                    string[] scopeSegments = ((string)deserialized["project"]).Split(':');
                    if (scopeSegments.First() == "Scope")
                    {
                        int scopeId = int.Parse(scopeSegments.Last());
                        UpdateSavedViewWithScope(view, scopeId);
                    }
                }
            }
            // Runs last, so the current history rows already carry their new scopes.
            UpdateNowFromHistory();
        }

        private IEnumerable<SavedView> RetrieveSavedViewPayload()
        {
            List<SavedView> results = new List<SavedView>();
            using (SqlCommand command = CreateSqlCommand(retrieve_savedviews_with_payload))
            {
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        results.Add(new SavedView {
                            Payload = (string) reader["Value"],
                            ID = (int) reader["ID"],
                            AuditBegin = (int) reader["AuditBegin"]
                        });
                    }
                    reader.Close();
                }
            }
            RaiseProgress("Retrieved Saved Views with payloads");
            return results;
        }

        private void UpdateSavedViewWithScope(SavedView view, int scopeId)
        {
            using (SqlCommand command = CreateSqlCommand(insert_scopeid_sql))
            {
                command.Parameters.AddWithValue("ScopeID", scopeId);
                command.Parameters.AddWithValue("viewID", view.ID);
                command.Parameters.AddWithValue("auditBegin", view.AuditBegin);

                command.ExecuteNonQuery();
                RaiseProgress("Saved: SavedView:{0} AuditBegin:{2} with Scope ID: {1}", view.ID, scopeId, view.AuditBegin);
            }
        }

        private void UpdateNowFromHistory()
        {
            using (SqlCommand command = CreateSqlCommand(sync_now_with_history_sql))
            {
                command.ExecuteNonQuery();
                RaiseProgress("Updated SavedView_Now with linked scopes");
            }
        }
    }
}
